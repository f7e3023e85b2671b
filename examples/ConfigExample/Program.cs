// Loads the terminal's config.xml (a first run creates it with defaults), prints some of its settings,
// then preloads it again as the front does before logging is set up.
using System;
using Brarovo.CashServer.Configs;
using Brarovo.Deployment;
using Brarovo.Framework;
using Brarovo.Framework.Common;

SerializableConfig config;
try
{
	config = SerializableConfig.Load();
}
catch (BrarovoException e)
{
	Console.Error.WriteLine(e.Message);
	return 1;
}

Console.WriteLine($"Config file: {HomePathHelper.ConfigFile}");
Console.WriteLine($"Server URL: {config.ServerUrl}");
Console.WriteLine($"Terminal id: {config.TerminalId}");
Console.WriteLine($"Culture: {config.LocalizationCultureInfo.Name}");
Console.WriteLine($"Allowed parsers: {string.Join(", ", config.AllowedParsers)}");
Console.WriteLine($"Messages expire after: {config.MessagesExpireTimeout}");
Console.WriteLine($"Fast menu common panel width: {config.FastMenuConfig.CommonProductPanelWidth?.ToString() ?? "not set"}");
foreach (var button in config.QuickPaymentButtons)
{
	Console.WriteLine($"Quick payment button: {button.Name} {button.DefinedSum}");
}

var (preloaded, loadState) = ConfigUtils.PreloadConfig(new LogWrapper());
Console.WriteLine($"Preload: {loadState}, terminal {preloaded?.TerminalId}");
return 0;
