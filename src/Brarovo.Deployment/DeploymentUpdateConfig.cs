namespace Brarovo.Deployment
{
	/// <summary>
	/// Update settings of the terminal.
	/// </summary>
	public interface IDeploymentUpdateConfig
	{
	}

	/// <summary>
	/// Update settings of the terminal, the &lt;Update&gt; element of its config.
	/// </summary>
	public sealed class DeploymentUpdateConfig : IDeploymentUpdateConfig
	{
	}
}
