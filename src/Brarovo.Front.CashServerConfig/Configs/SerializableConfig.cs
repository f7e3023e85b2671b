/*
 * Holds this terminal's front settings as one XML-serialized object, read through a set of
 * per-element properties and exposed to the rest of the program through the ICashServerConfig and
 * ICardReaderConfig interfaces. Load is the entry point: it reads the main config file, falls back
 * to the default config file and then to built-in defaults, repairs a few values, and writes the
 * file back when anything changed. Several elements are read-only on the way in: their setters
 * fold the value into another setting and raise HasUpgradeChanges, and their getters return null
 * or zero so the element is not written again. Duration settings are stored as strings and parsed
 * into TimeSpan backing values, with fallbacks or limits applied in each setter. Save writes the
 * whole object back to the same config file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Serialization;
using log4net;
using Brarovo.CashServer.Services.Config;
using Brarovo.CashServer.Services.Data;
using Brarovo.CashServer.Services.Data.Kitchen;
using Brarovo.CashServer.Services.Data.Support;
using Brarovo.CashServer.Services.Helpers;
using Brarovo.Deployment;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.CardProcessor;
using Brarovo.Framework.Xml;
using Brarovo.Front.Common.Ui.Core;
using Brarovo.Front.Localization.Resources;

namespace Brarovo.CashServer.Configs {
    /// <summary>
    /// Configuration of the Front instance on the current machine.
    /// </summary>
    [XmlRoot("config")]
    [XmlInclude(typeof(FastMenuConfig))]
    [XmlInclude(typeof(DeploymentUpdateConfig))]
    public sealed class SerializableConfig : ICashServerConfig, ICardReaderConfig {
        /// <summary>
        /// Bounds and fallbacks for the duration settings below: a Default value is used when the
        /// file omits the element or gives an unusable value, and a Minimum or Maximum value limits
        /// what a setter accepts.
        /// </summary>
        private static readonly TimeSpan KitchenOrderObsolescenceMinimumDuration = TimeSpan.FromMinutes(1);
        private static readonly TimeSpan KitchenOrderObsolescenceDefaultDuration = TimeSpan.FromHours(1);
        private static readonly TimeSpan ObsoleteKitchenOrderMinimumCleanupPeriod = TimeSpan.FromMinutes(1);
        private static readonly TimeSpan ObsoleteKitchenOrderDefaultCleanupPeriod = TimeSpan.FromHours(1);
        private static readonly TimeSpan DefaultDeliveryProcessingTimeout = TimeSpan.FromMinutes(5);
        private static readonly TimeSpan DefaultDeliveryConfirmingTimeout = TimeSpan.FromMinutes(15);
        private static readonly TimeSpan DocumentsObsolescenceDefaultDuration = TimeSpan.FromDays(1);
        private static readonly TimeSpan DocumentsObsolescenceMinimumDuration = TimeSpan.FromMinutes(1);
        private static readonly TimeSpan DefaultMessagesExpireTimeout = TimeSpan.FromHours(12);
        private static readonly TimeSpan ProductStocksEditInfoExpirationDefaultDuration = TimeSpan.FromMinutes(15);
        private static readonly TimeSpan ProductStocksEditInfoExpirationMinimumDuration = TimeSpan.FromMinutes(1);
        private static readonly TimeSpan ProductStocksEditInfoExpirationMaximumDuration = TimeSpan.FromHours(1);
        private static readonly TimeSpan DefaultAudioDevicesDetectionTimeout = TimeSpan.FromSeconds(5);
        private static readonly TimeSpan CustomDataObsolescenceMinimumDuration = TimeSpan.FromDays(1);
        private static readonly TimeSpan CustomDataObsolescenceDefaultDuration = TimeSpan.FromDays(3);
        private static readonly TimeSpan CustomDataMinimumCleanupPeriod = TimeSpan.FromHours(1);
        private static readonly TimeSpan CustomDataDefaultCleanupPeriod = TimeSpan.FromDays(1);
        private static readonly TimeSpan DefaultPauseOnRevisionMismatch = TimeSpan.FromSeconds(1);
        /// <summary>
        /// Fallback for PhoneExtensionSymbolOnCall, set in the constructor and restored by Load
        /// when PhoneExtensionSymbolHelper.IsValid rejects the stored symbol.
        /// </summary>
        private static readonly string DefaultPhoneExtensionSymbolOnCall = ",";

        /// <summary>
        /// Stored as the concrete type so XmlSerializer can read and write it; other code sees it
        /// through the FastMenuConfig interface property.
        /// </summary>
        [XmlElement("fastMenuConfig")]
        public FastMenuConfig FastMenuConfigSerializable { get; set; } = new FastMenuConfig();

        /// <summary>
        /// Public so other code can compare against the built-in theme and culture; the constructor
        /// and LocalizationCultureInfo fall back to these names.
        /// </summary>
        public const string DefaultThemeName = "DefaultTheme.Dark";
        public const string DefaultCultureName = "ru-RU";
        /// <summary>
        /// Static and null until Load runs. LocalizationCultureInfo checks it for null, so it only
        /// logs and saves a culture repair once Load has been called.
        /// </summary>
        private static ILog Log;
        private UriBuilder serverAddress = new UriBuilder(Uri.UriSchemeHttp, "localhost", 8080, "/brarovo");

        /// <summary>
        /// Culture name.
        /// </summary>
        [XmlElement("localizationCulture")]
        public string LocalizationCulture { get; set; } = DefaultCultureName;

        /// <summary>
        /// Flags value; the default combines two filter bits, and the XML element holds whatever
        /// combination the file names.
        /// </summary>
        [XmlElement(ElementName = "kitchenOrderDataFilter")]
        public KitchenOrderDataFilter KitchenOrderDataFilter { get; set; } = KitchenOrderDataFilter.ProductInfoForRecall | KitchenOrderDataFilter.ProductInfoLight;

        /// <summary>
        /// Concrete list used for serialization; QuickPaymentButtons hands out a converted copy of
        /// it.
        /// </summary>
        [XmlElement("quickPaymentButtons")]
        public List<QuickPaymentButton> QuickPaymentButtonsSerializable { get; set; } = new List<QuickPaymentButton>();

        /// <summary>
        /// Sets the defaults. Load calls it only when neither the main nor the default config file
        /// yields an object, and any setter called afterwards overrides these values. The duration
        /// properties are assigned their Default constants directly here, so their string setters'
        /// checks are not involved.
        /// </summary>
        private SerializableConfig() {
            DeploymentUpdateSerializable = new DeploymentUpdateConfig();
            DocumentsObsolescenceDuration = DocumentsObsolescenceDefaultDuration;
            KitchenOrderObsolescenceDuration = KitchenOrderObsolescenceDefaultDuration;
            ObsoleteKitchenOrderCleanupPeriod = ObsoleteKitchenOrderDefaultCleanupPeriod;
            ProductStocksEditInfoExpirationDuration = ProductStocksEditInfoExpirationDefaultDuration;
            CustomDataObsolescenceDuration = CustomDataObsolescenceDefaultDuration;
            CustomDataCleanupPeriod = CustomDataDefaultCleanupPeriod;
			CanSelectPeriodInServerReports = true;
            OrderEditTimeout = 600;
            NewOrderMaxCount = 1;
            LogoutTime = 600;
            TerminalId = Guid.NewGuid(); //id по умолчанию, которое используется для регистрации нового терминала
            CashRegisterEmulatorId = Guid.NewGuid();
            AgentId = Guid.Empty;
            JoinDuplicateRowsInOrder = true;
            DaysToSaveBackups = 30;
            DaysToSaveDeleted = 7;
            EnableFrontStatus = true;
            CheckDuplicatePrint = true;
            UpdateSessionFullReportAfterEachSessionOperation = true;
            EnableKitchenKeyboard = true;
            ComCardReaderAddTrailingSlash = true;
            // Port names and framing strings start empty rather than null, so reader code gets a
            // string even when the file has no such element.
            KodosPortName = String.Empty;
            KodosPrefix = String.Empty;
            KodosSuffix = String.Empty;
            ProximusPortName = String.Empty;
            WaiterLockHidMode = WaiterLockHidMode.KeyInitiated;
            // Scanner lists start empty so callers can enumerate them without a null check when
            // the file lists no scanners.
            OPOSBarcodeScanerName = new List<String>();
            ComBarcodeScanerPort = new List<String>();
            UpdateQueueBatchSendingCount = 1000;
            FastDrawerOpen = true;
            EnableAutomaticCookingCompleteCalculation = true;
            DeliveryTerminalAddress = string.Empty;
            Use2DEffects = true;
            UiThemeName = DefaultThemeName;
            ServerTimeShiftThresholdInSeconds = 3;
            PauseOnRevisionMismatch = DefaultPauseOnRevisionMismatch;
            ShowAllProductsInDocumentEditor = true;
            KitchenSectionsFilter = new List<Guid>();
            // Regular kitchen view shows products in seven statuses by default; the recall view on
            // the next statement shows only the two recall statuses.
            KitchenProductRegularStatusesFilter = KitchenProductStatusFilter.Opened | KitchenProductStatusFilter.Progress |
                                                  KitchenProductStatusFilter.Ready | KitchenProductStatusFilter.Service |
                                                  KitchenProductStatusFilter.Recalled | KitchenProductStatusFilter.Recall | KitchenProductStatusFilter.Changed;
            KitchenProductRecallStatusesFilter = KitchenProductStatusFilter.Recall | KitchenProductStatusFilter.Recalled;
            EnableKitchenOrdersSortingByTimeOfTransitionToStatus = false;
            EnableKitchenOrdersSortingByOrderNumber = false;
            KitchenOrdersSortingStatus = ProductProcessingStatus.Opened;
            DefaultKitchenScreen = KitchenProductsScreen.All;
            EnableKitchenProductsGroupingByStatus = false;
            // Product search covers nomenclature, barcode and nomenclature number by default.
            ProductSearchFilter = ProductSearchScopes.Nomenclature | ProductSearchScopes.Barcode | ProductSearchScopes.NomenclatureNumber;
            PrintXReportOnOpenCashSession = true;
            ValidateEmptyDeliveryAddress = true;
            NewDeliveryInitialEditMode = DeliveryEditMode.DeliveryProperties;
            AllowPrepayPreliminaryPayments = true;
            SendGuestInCheque = true;
            SendErrorReportDefault = true;
            CanPrepayAndCloseDeliveryOrderOnDifferentTerminals = true;
            TrimImageInMenu = true;
            // Path.GetFullPath resolves the relative path against the process's current directory
            // at construction time, so the stored default depends on where the front was started.
            LoginScreenVideoPath = Path.GetFullPath("media\\login.wmv");
            PhoneExtensionSymbolOnCall = DefaultPhoneExtensionSymbolOnCall;
            EnableChangePaymentTypeForDelivery = true;
        }

        /// <summary>
        /// Read-only interface view of FastMenuConfigSerializable; XmlIgnore keeps it out of the
        /// file so the element is not written twice.
        /// </summary>
        [XmlIgnore]
        public IFastMenuConfig FastMenuConfig => FastMenuConfigSerializable;

        /// <summary>
        /// Table edit timeout (seconds)
        /// </summary>
        [XmlElement("orderEditTimeout")]
        public int OrderEditTimeout { get; set; }

        /// <summary>
        /// Null means the timeout is not configured. Only the string property below assigns it.
        /// </summary>
        [XmlIgnore]
        public TimeSpan? UnitWeightMemoryCacheTimeout { get; private set; }

        /// <summary>
        /// XML form of UnitWeightMemoryCacheTimeout. The getter uses TimeSpan.ToString, for example
        /// 00:05:00 for five minutes, and the setter uses TimeSpan.Parse, which throws on text it
        /// cannot read.
        /// </summary>
        [XmlElement(ElementName = "unitWeightMemoryCacheTimeout", DataType = "duration", IsNullable = true)]
        public string UnitWeightMemoryCacheTimeoutString {
            get {
                return UnitWeightMemoryCacheTimeout?.ToString();
            }

            set {
                UnitWeightMemoryCacheTimeout = TimeSpan.Parse(value);
            }
        }

        /// <summary>
        /// XmlSerializer calls ShouldSerialize plus the property name before writing; returning
        /// false when the timeout is null leaves the element out of the file.
        /// </summary>
        public bool ShouldSerializeUnitWeightMemoryCacheTimeoutString() {
            return UnitWeightMemoryCacheTimeout != null;
        }

        /// <summary>
        /// Maximum count for same new orders
        /// </summary>
        [XmlElement("newOrderMaxCount")]
        public int NewOrderMaxCount { get; set; }

        /// <summary>
        /// No range check: 0 or a negative value is stored as given.
        /// </summary>
        [XmlElement("logout_time")]
        public int LogoutTime { get; set; } // seconds

        [XmlElement("AllowHandCardRoll")]
        public bool AllowHandCardRoll { get; set; }

        [XmlElement("ShowMinimizeButton")]
        public bool ShowMinimizeButton { get; set; }

        /// <summary>
        /// Показывает что устройство для считывания карт сконфигурированно.
        /// </summary>
        [XmlElement("cardReaderConfigured")]
        public bool CardReaderConfigured { get; set; }

        /// <summary>
        /// Id of this terminal.
        /// </summary>
        [XmlElement("terminalId")]
        public Guid TerminalId { get; set; }

        /// <summary>
        /// Указывает, был ли этот терминал зарегистрирован на Server
        /// </summary>
        [XmlElement("terminalRegistered")]
        public bool TerminalRegistered { get; set; }

        [XmlElement("terminalWithConnectionCode")]
        public bool TerminalWithConnectionCode { get; set; }

        /// <summary>
        /// Save clears this value before writing when TerminalWithConnectionCode is set, so in that
        /// mode the code stays only in memory until the first save.
        /// </summary>
        [XmlElement("connectionCode")]
        public string ConnectionCode { get; set; }

        /// <summary>
        /// The Guid of CR emulator.
        /// </summary>
        [XmlElement("cashRegisterEmulatorId")]
        public Guid CashRegisterEmulatorId { get; set; }

        /// <summary>
        /// Host name or IP address that the agentServiceUrl setter fills in when this value is
        /// still empty.
        /// </summary>
        [XmlElement("externalAddress")]
        public string ExternalAddress { get; set; }

        /// <summary>
        /// Read-only element: the getter returns null so it is never written back, and the setter
        /// only turns an agent URL or bare IP address into ExternalAddress.
        /// </summary>
        [XmlElement("agentServiceUrl")]
        public string AgentServiceUrl {
            get { return null; }

            set {
                // An ExternalAddress that has already been set, including one read earlier from
                // the same file, takes priority and the agent URL is ignored.
                if (!String.IsNullOrEmpty(ExternalAddress)) {
                    return;
                }

                if (String.IsNullOrEmpty(value)) {
                    return;
                }

                Uri agentUri;
                if (Uri.TryCreate(value, UriKind.Absolute, out agentUri)) {
                    ExternalAddress = agentUri.DnsSafeHost;
                    HasUpgradeChanges = true;
                } else {
                    // Text that is not an absolute URL is accepted only as a plain IP address, for
                    // example 10.1.2.3. Anything else, such as a bare host name, leaves
                    // ExternalAddress empty and does not mark the config for saving.
                    IPAddress agentIpAddress;
                    if (!IPAddress.TryParse(value, out agentIpAddress)) {
                        return;
                    }

                    ExternalAddress = agentIpAddress.ToString();
                    HasUpgradeChanges = true;
                }
            }
        }

        [XmlElement("agentId")]
        public Guid AgentId { get; set; }

        /// <summary>
        /// Read-only element: it replaces only the host part of serverAddress and marks the config
        /// for saving, so Load writes the merged URL back as serverUrl.
        /// </summary>
        [XmlElement("serverAddr")]
        public string ServerAddr {
            get {
                return null;
            }

            set {
                serverAddress.Host = value;
                HasUpgradeChanges = true;
            }
        }

        /// <summary>
        /// Changes only the port of serverAddress. The getter's 0 is never written, because
        /// ServerPortSpecified below is false.
        /// </summary>
        [XmlElement("serverPort")]
        public int ServerPort {
            get {
                return 0;
            }

            set {
                serverAddress.Port = value;
                HasUpgradeChanges = true;
            }
        }

        /// <summary>
        /// XmlSerializer treats a Specified-suffixed boolean as permission to write the matching
        /// element; a constant false means serverPort is never written.
        /// </summary>
        public bool ServerPortSpecified => false;

        /// <summary>
        /// Replaces only the path of serverAddress, for example /brarovo, and marks the config for
        /// saving.
        /// </summary>
        [XmlElement("serverSubUrl")]
        public string ServerSubUrl {
            get {
                return null;
            }

            set {
                serverAddress.Path = value;
                HasUpgradeChanges = true;
            }
        }

        /// <summary>
        /// The one server-address element that is written back. Reading it replaces serverAddress
        /// as a whole, so any host, port or path read earlier in the same file is lost. This setter
        /// does not raise HasUpgradeChanges.
        /// </summary>
        [XmlElement("serverUrl")]
        public string ServerUrlString {
            get {
                return serverAddress.ToString();
            }
            set {
                serverAddress = new UriBuilder(value);
            }
        }

        /// <summary>
        /// Typed view of the same UriBuilder. Load uses this setter to trim a trailing slash.
        /// </summary>
        [XmlIgnore]
        public Uri ServerUrl {
            get {
                return serverAddress.Uri;
            }

            set {
                // A null URI is rejected before serverAddress is replaced, so the builder is never
                // left null by this setter.
                if (value == null) {
                    throw new ArgumentNullException(nameof(value));
                }

                serverAddress = new UriBuilder(value);
            }
        }

        [XmlElement("sendProtocolHeadersToServer")]
        public bool SendProtocolHeadersToServer { get; set; }

        [XmlElement("Update")]
        public DeploymentUpdateConfig DeploymentUpdateSerializable { get; set; }

        [XmlIgnore]
        public IDeploymentUpdateConfig DeploymentUpdate => DeploymentUpdateSerializable;

        [XmlElement("joinDuplicateRowsInOrder")]
        public bool JoinDuplicateRowsInOrder { get; set; }

        /// <summary>
        /// A number of business days to keep backup data.
        /// </summary>
        [XmlElement("daysToSaveBackups")]
        public int DaysToSaveBackups { get; set; }

        /// <summary>
        /// A number of business days to keep deleted data.
        /// </summary>
        [XmlElement("daysToSaveDeleted")]
        public int DaysToSaveDeleted { get; set; }

        [XmlElement("enableFrontStatus")]
        public bool EnableFrontStatus { get; set; }

        [XmlElement("enableConfigEditor")]
        public bool EnableConfigEditor { get; set; }

        [XmlElement("enableMouseClickCount")]
        public bool EnableMouseClickCount { get; set; }

        /// <summary>
        /// Nullable so the absence of the element can be told apart from an explicit false.
        /// </summary>
        [XmlElement("canStornoOnCashRegister", IsNullable = true)]
        public bool? CanStornoOnCashRegister { get; set; }

        /// <summary>
        /// Writes the element only when a value is set, so a config that never had it stays without
        /// it.
        /// </summary>
        public bool ShouldSerializeCanStornoOnCashRegister() => CanStornoOnCashRegister != null;

        /// <summary>
        /// Also nullable, but it has no ShouldSerialize method, so a null value is handled by
        /// XmlSerializer's default rules.
        /// </summary>
        [XmlElement("saveChequePreviewData", IsNullable = true)]
        public bool? SaveChequePreviewData { get; set; }

        [XmlElement("checkDuplicatePrint")]
        public bool CheckDuplicatePrint { get; set; }

        /// <summary>
        /// Alias for CardReaderConfigured: both read and write the same stored flag, and XmlIgnore
        /// keeps this name out of the file.
        /// </summary>
        [XmlIgnore]
        public bool Configured {
            get {
                return CardReaderConfigured;
            }

            set {
                CardReaderConfigured = value;
            }
        }

        /// <summary>
        /// Backing value starts at 12 hours. Only the string setter below can change it.
        /// </summary>
        [XmlIgnore]
        private TimeSpan messagesExpireTimeout = DefaultMessagesExpireTimeout;

        [XmlIgnore]
        public TimeSpan MessagesExpireTimeout {
            get {
                return messagesExpireTimeout;
            }
        }

        [XmlElement(ElementName = "messagesExpireTimeout", DataType = "duration")]
        public string MessagesExpireTimeoutString {
            get {
                return messagesExpireTimeout.ToString();
            }

            set {
                TimeSpan newValue;
                // Unparsable or negative text falls back to 12 hours; for example "-00:10:00"
                // gives 12:00:00, while "00:00:00" is kept as zero.
                messagesExpireTimeout = !TimeSpan.TryParse(value, out newValue) || newValue < TimeSpan.Zero ? DefaultMessagesExpireTimeout : newValue;
            }
        }

        /// <summary>
        /// Private flag raised by the migration setters and by Load's repairs; Load saves at the
        /// end when it is set. It is not serialized.
        /// </summary>
        private bool HasUpgradeChanges { get; set; }

        /// <summary>
        /// Writes the current object to HomePathHelper.ConfigFile. It is also called from
        /// LocalizationCultureInfo when a culture is repaired after Load.
        /// </summary>
        public void Save() {

            // The connection code is cleared before the object is written, so SafeObjectStateSaver
            // never writes it when TerminalWithConnectionCode is true.
            if (TerminalWithConnectionCode && !String.IsNullOrEmpty(ConnectionCode))
            {
                ConnectionCode = null;
                // not call this.HasUpgradeChanges = true; because front doesn't need to save this change (only remove from memory)
            }

            SafeObjectStateSaver.SaveToFile(HomePathHelper.ConfigFile, this);
        }

        /// <summary>
        /// Must run before other code needs this config: it also sets the static Log that
        /// LocalizationCultureInfo relies on.
        /// </summary>
        public static SerializableConfig Load() {
            //Полный лог-конфиг не вычитан с диска, поэтому используем объект из LogService
            Log = LogFactory.Instance.GetLogger(typeof(SerializableConfig));

            // A corrupted main file stops startup with a localized error. A file that is merely
            // absent or unreadable without being flagged as corrupted leaves serializableConfig
            // null and leads to the fallbacks below.
            var loadState = SafeObjectStateSaver.TryLoadFromFileSafe(HomePathHelper.ConfigFile, out SerializableConfig serializableConfig);
            if (loadState == LoadState.Corrupted) {
                Log.Fatal("Application startup failed: config file is corrupted");
                throw new BrarovoException(CommonLocalResources.ConfigFileIsBrokenError);
            }

            // With no usable main file, the default config file is tried next, and the built-in
            // constructor defaults are used after that.
            if (serializableConfig == null) {
                // This call is LoadObject rather than TryLoadFromFileSafe, but its corrupted state
                // is handled the same way: a fatal log entry and an exception.
                loadState = SafeObjectStateSaver.LoadObject(HomePathHelper.DefaultConfigFile, out serializableConfig);
                if (loadState == LoadState.Corrupted) {
                    Log.Fatal("Application startup failed: config file is corrupted");
                    throw new BrarovoException(CommonLocalResources.ConfigFileIsBrokenError);
                }

                if (serializableConfig == null) {
                    serializableConfig = new SerializableConfig();
                }

                //разрешаем стандартные парсеры
                serializableConfig.AllowedParsers = new List<string> { "auth", "discount" };
                // Forces the first save, so a terminal started from the default file or from
                // built-in defaults gets its own main config file right away.
                serializableConfig.HasUpgradeChanges = true;
            }

            // The original symbol is kept only so the warning can show what was replaced.
            var phoneExtensionSymbol = serializableConfig.PhoneExtensionSymbolOnCall;

            // Repair happens on every load, not just the first, so a bad value entered by hand is
            // replaced and saved on the next start.
            if (!PhoneExtensionSymbolHelper.IsValid(serializableConfig.PhoneExtensionSymbolOnCall))
            {
                serializableConfig.PhoneExtensionSymbolOnCall = DefaultPhoneExtensionSymbolOnCall;
                Log.Warn($"Config set invalid phone extension symbol '{phoneExtensionSymbol}', front running with default value '{DefaultPhoneExtensionSymbolOnCall}'.");
                serializableConfig.HasUpgradeChanges = true;
            }

            var uriStr = serializableConfig.ServerUrl.AbsoluteUri;
            if (uriStr != null && uriStr.EndsWith("/")) {
                serializableConfig.ServerUrl = new Uri(uriStr.TrimEnd('/'));
                serializableConfig.HasUpgradeChanges = true;
            }

            // A single save covers every migration or repair made while reading the file and in
            // the steps above.
            if (serializableConfig.HasUpgradeChanges) {
                serializableConfig.Save();
            }

            return serializableConfig;
        }

        /// <summary>
        /// После каждой операции с сессией пересоздавать файлы session_full и session_full_int на диске
        /// </summary>
        [XmlElement("updateSessionFullReportAfterEachSessionOperation")]
        public bool UpdateSessionFullReportAfterEachSessionOperation { get; set; }

        /// <summary>
        /// Produce popup for user to either ignore the exception or exit the application.
        /// </summary>
        [XmlElement(ElementName = "canIgnoreUnhandledExceptions")]
        public bool CanIgnoreUnhandledExceptions { get; set; }

        [XmlElement(ElementName = "sendErrorReportDefault")]
        public bool SendErrorReportDefault { get; set; }

        /// <summary>
        /// Allow hardware keyboard in text input fields.
        /// </summary>
        [XmlElement("useHardwareKeyboard")]
        public bool UseHardwareKeyboard { get; set; }

        [XmlElement("enableKitchenKeyboard")]
        public bool EnableKitchenKeyboard { get; set; }

        [XmlElement("printBarcodeLabelOnWeighting")]
        public bool PrintBarcodeLabelOnWeighting { get; set; }

        /// <summary>
        /// Permitted parsers for client side. If empty - permit all parsers.
        /// </summary>
        [XmlElement(ElementName = "allowedParsers")]
        public List<string> AllowedParsers {
            // A list assigned here is stored as given, without a copy. Load replaces it with the
            // two standard parsers only when the main config file was missing.
            get { return allowedParsers; }
            set { allowedParsers = value; }
        }

        [XmlElement(ElementName = "enableLogDB")]
        public bool EnableLogDB { get; set; }

        [XmlElement(ElementName = "enableOrderPrint")]
        public bool EnableOrderPrint { get; set; }

        /// <summary>
        /// COM Kodos port name.
        /// </summary>
        [XmlElement(ElementName = "kodosPortName")]
        public string KodosPortName { get; set; }

        /// <summary>
        /// Kodos prefix.
        /// </summary>
        [XmlElement(ElementName = "kodosPrefix")]
        public string KodosPrefix { get; set; }

        /// <summary>
        /// Kodos suffix.
        /// </summary>
        [XmlElement(ElementName = "kodosSuffix")]
        public string KodosSuffix { get; set; }

        /// <summary>
        /// Has no serialized property in this class; XmlIgnore keeps it out of the file.
        /// </summary>
        [XmlIgnore]
        private uint barcodeReaderTimeout;

        /// <summary>
        /// Starts as an empty list, which the summary above treats as permitting all parsers.
        /// </summary>
        [XmlIgnore]
        private List<string> allowedParsers = new List<string>();

        [XmlElement(ElementName = "parsecReaderEnabled")]
        public bool ParsecReaderEnabled { get; set; }

        [XmlElement(ElementName = "parsecReaderHex")]
        public bool ParsecReaderHex { get; set; }

        [XmlElement(ElementName = "proximusPortName")]
        public string ProximusPortName { get; set; }

        [XmlElement(ElementName = "proximusDataLength")]
        public int? ProximusDataLength { get; set; }

        [XmlElement(ElementName = "waiterLockPortName")]
        public string WaiterLockPortName { get; set; }

        [XmlElement(ElementName = "waiterLockHidMode")]
        public WaiterLockHidMode WaiterLockHidMode { get; set; }

        /// <summary>
        /// The stored text is parsed as hexadecimal: "1A2B" gives 6699. Convert.ToUInt32 throws
        /// FormatException on non-hex text and returns 0 for a null string.
        /// </summary>
        [XmlIgnore]
        public uint WaiterLockHidVendorId => Convert.ToUInt32(WaiterLockHidVendorIdStr, 16);

        [XmlElement(ElementName = "waiterLockHidVendorId")]
        public string WaiterLockHidVendorIdStr { get; set; }

        /// <summary>
        /// Parsed the same way as the vendor id, from WaiterLockHidProductIdStr.
        /// </summary>
        [XmlIgnore]
        public uint WaiterLockHidProductId => Convert.ToUInt32(WaiterLockHidProductIdStr, 16);

        [XmlElement(ElementName = "waiterLockHidProductId")]
        public string WaiterLockHidProductIdStr { get; set; }

        [XmlElement(ElementName = "waiterLockKeyInsertedPattern")]
        public string WaiterLockKeyInsertedPattern { get; set; }

        [XmlElement(ElementName = "waiterLockKeyRemovedPattern")]
        public string WaiterLockKeyRemovedPattern { get; set; }

        /// <summary>
        /// XmlElement on a list writes one oposBarcodeScanerName element per entry, without a
        /// wrapping element; the port list below is stored the same way.
        /// </summary>
        [XmlElement(ElementName = "oposBarcodeScanerName")]
        public List<String> OPOSBarcodeScanerName { get; set; }

        [XmlElement(ElementName = "comBarcodeScanerPort")]
        public List<String> ComBarcodeScanerPort { get; set; }

        [XmlElement(ElementName = "comBraratroCardPort")]
        public string ComBraratroCardPort { get; set; }

        [XmlElement(ElementName = "comCardReaderBaudrate")]
        public int? ComCardReaderBaudrate { get; set; }

        [XmlElement(ElementName = "comCardReaderTrackPattern")]
        public string ComCardReaderTrackPattern { get; set; }

        [XmlElement(ElementName = "comCardReaderMinBytes")]
        public int? ComCardReaderMinBytes { get; set; }

        [XmlElement(ElementName = "comCardReaderPrefix")]
        public string ComCardReaderPrefix { get; set; }

        [XmlElement(ElementName = "comCardReaderSuffix")]
        public string ComCardReaderSuffix { get; set; }

        [XmlElement(ElementName = "comCardReaderHex")]
        public bool ComCardReaderHex { get; set; }

        [XmlElement(ElementName = "comCardReaderHexToDec")]
        public int? ComCardReaderHexToDec { get; set; }

        [XmlElement(ElementName = "comCardReaderAddTrailingSlash")]
        public bool ComCardReaderAddTrailingSlash { get; set; }

        [XmlElement(ElementName = "comCardReaderIsHardwareFlowControl")]
        public bool ComCardReaderIsHardwareFlowControl { get; set; }

        [XmlElement(ElementName = "zReaderPort")]
        public string ZReaderPort { get; set; }

        [XmlElement(ElementName = "zReaderPortType")]
        public int? ZReaderPortType { get; set; }

        [XmlElement(ElementName = "zReaderName")]
        public string ZReaderName { get; set; }

        [XmlElement(ElementName = "zReaderDataOffset")]
        public int? ZReaderDataOffset { get; set; }

        [XmlElement(ElementName = "zReaderDataLength")]
        public int? ZReaderDataLength { get; set; }

        [XmlElement(ElementName = "zReaderDataType")]
        public string ZReaderDataType { get; set; }

        [XmlElement(ElementName = "zReaderAuthKey")]
        public string ZReaderAuthKey { get; set; }

        [XmlElement(ElementName = "pcscCardReaderName")]
        public string PCSCCardReaderName { get; set; }

        [XmlElement(ElementName = "pcscCardUIDLength")]
        public byte? PCSCCardUIDLength { get; set; }

        /// <summary>
        /// Батч передаваемых записей на сервер
        /// </summary>
        [XmlElement("updateQueueBatchSendingCount")]
        public int UpdateQueueBatchSendingCount { get; set; }

        [XmlElement("ignoreFrontVersionCheck")]
        public bool IgnoreFrontVersionCheck { get; set; }

        /// <summary>
        /// Enables fast drawer's opening.
        /// </summary>
        [XmlElement("fastDrawerOpen")]
        public bool FastDrawerOpen { get; set; }

        [XmlElement("enableAutomaticCookingCompleteCalculation")]
        public bool EnableAutomaticCookingCompleteCalculation { get; set; }

        [XmlElement("showDeliveryListOnLogin")]
        public bool ShowDeliveryListOnLogin { get; set; }

        [XmlElement("deliveryTerminalAddress")]
        public string DeliveryTerminalAddress { get; set; }

        [XmlElement("canPrepayAndCloseDeliveryOrderOnDifferentTerminals")]
        public bool CanPrepayAndCloseDeliveryOrderOnDifferentTerminals { get; set; }

        //Эффекты для перемещения и масштабирования окон
        [XmlElement("use2DEffects")]
        public bool Use2DEffects { get; set; }

        [XmlElement("UiThemeName")]
        public string UiThemeName { get; set; }

        private const int DefaultMaxSearchResults = 100;

        [XmlIgnore]
        private int maxSearchResults = DefaultMaxSearchResults;

        /// <summary>
        /// Values of 0 or below are replaced by 100, so callers always get a positive limit: -5
        /// becomes 100 and 250 stays 250.
        /// </summary>
        [XmlElement("maxSearchResults")]
        public int MaxSearchResults {
            get { return maxSearchResults; }
            set { maxSearchResults = value > 0 ? value : DefaultMaxSearchResults; }
        }

        /// <summary>
        /// Resolves LocalizationCulture to a CultureInfo and repairs the stored name when the
        /// lookup fails.
        /// </summary>
        [XmlIgnore]
        public CultureInfo LocalizationCultureInfo {
            get {
                try {
                    // CultureInfo.GetCultureInfo throws CultureNotFoundException, which is an
                    // ArgumentException, for an unknown name; a null name throws
                    // ArgumentNullException, which the same catch block also handles.
                    return CultureInfo.GetCultureInfo(this.LocalizationCulture);
                }
                catch (ArgumentException) {
                    // The bad name is replaced with ru-RU in memory, so later reads of this
                    // property succeed on the first lookup.
                    var defaultCultureInfo = CultureInfo.GetCultureInfo(DefaultCultureName);
                    var originalCultureName = this.LocalizationCulture;
                    this.LocalizationCulture = defaultCultureInfo.Name;
                    // Before Load has run, Log is null, so the repair is neither logged nor saved
                    // and exists only in memory.
                    if (Log != null) {
                        Log.ErrorFormat("Config set nonexistent locale {0}, front running in the default language.", originalCultureName);
                        Save();
                    }
                    return defaultCultureInfo;
                }
            }

            set {

                // Stores only the culture name; a null value throws NullReferenceException here.
                this.LocalizationCulture = value.Name;
            }
        }

        [XmlElement("serverTimeShiftThresholdInSeconds")]
        public int ServerTimeShiftThresholdInSeconds { get; set; }

        /// <summary>
        /// Seconds in the file. The getter truncates fractional seconds, and the setter raises
        /// anything under one second to one second: 0 gives 00:00:01 and 5 gives 00:00:05.
        /// </summary>
        [XmlElement("syncPauseOnRevisionMismatch")]
        public int SyncPauseOnRevisionMismatch {
            get { return (int) PauseOnRevisionMismatch.TotalSeconds; }
            set {
                var result = TimeSpan.FromSeconds(value);
                PauseOnRevisionMismatch = result < DefaultPauseOnRevisionMismatch ? DefaultPauseOnRevisionMismatch : result;
            }
        }

        /// <summary>
        /// Set from the constructor default or through SyncPauseOnRevisionMismatch, so it is never
        /// below one second.
        /// </summary>
        [XmlIgnore]
        public TimeSpan PauseOnRevisionMismatch { get; private set; }

        [XmlElement(ElementName = "dontSendAttendancesInfoToServer")]
        public bool DontSendAttendancesInfoToServer { get; set; }

        [XmlElement("showAllProductsInBarcodeEditor")]
        public bool ShowAllProductsInBarcodeEditor { get; set; }

        [XmlElement("showAllProductsInDocumentEditor")]
        public bool ShowAllProductsInDocumentEditor { get; set; }

        /// <summary>
        /// Starts as an empty list in the constructor, so an empty filter is the default state.
        /// </summary>
        [XmlElement(ElementName = "kitchenSectionsFilter")]
        public List<Guid> KitchenSectionsFilter { get; set; }

        [XmlElement(ElementName = "kitchenProductRegularStatusesFilter")]
        public KitchenProductStatusFilter KitchenProductRegularStatusesFilter { get; set; }

        [XmlElement(ElementName = "kitchenProductRecallStatusesFilter")]
        public KitchenProductStatusFilter KitchenProductRecallStatusesFilter { get; set; }

        [XmlElement(ElementName = "kitchenServiceTypesFilter")]
        public KitchenServiceTypeFilter KitchenServiceTypesFilter { get; set; }

        [XmlElement(ElementName = "kitchenProductSortMode")]
        public KitchenProductSortMode KitchenProductSortMode { get; set; }

        [XmlElement(ElementName = "enableKitchenOrdersSortingByTimeOfTransitionToStatus")]
        public bool EnableKitchenOrdersSortingByTimeOfTransitionToStatus { get; set; }

        [XmlElement(ElementName = "enableKitchenOrdersSortingByOrderNumber")]
        public bool EnableKitchenOrdersSortingByOrderNumber { get; set; }

        [XmlElement(ElementName = "kitchenOrdersSortingStatus")]
        public ProductProcessingStatus KitchenOrdersSortingStatus { get; set; }

        /// <summary>
        /// TimeSpan.Parse throws on unreadable text. Zero or a negative value is replaced by the
        /// one-day default, and any other value is passed through TimeSpanUtils.Max with the
        /// one-minute minimum.
        /// </summary>
        [XmlElement(ElementName = "documentsObsolescenceDuration", DataType = "duration")]
        public string DocumentsObsolescenceDurationString {
            get {
                return DocumentsObsolescenceDuration.ToString();
            }
            set {
                var duration = TimeSpan.Parse(value);
                 DocumentsObsolescenceDuration = duration <= TimeSpan.Zero ? DocumentsObsolescenceDefaultDuration : TimeSpanUtils.Max(duration, DocumentsObsolescenceMinimumDuration);
            }
        }

        [XmlIgnore]
        public TimeSpan DocumentsObsolescenceDuration { get; private set; }

        /// <summary>
        /// Follows the same pattern as the documents duration, with a one-hour default and a
        /// one-minute minimum.
        /// </summary>
        [XmlElement(ElementName = "obsoleteKitchenOrderCleanupPeriod", DataType = "duration")]
        public string ObsoleteKitchenOrderCleanupPeriodString {
            get {
                return ObsoleteKitchenOrderCleanupPeriod.ToString();
            }
            set {
                var duration = TimeSpan.Parse(value);
                ObsoleteKitchenOrderCleanupPeriod = duration <= TimeSpan.Zero ? ObsoleteKitchenOrderDefaultCleanupPeriod : TimeSpanUtils.Max(duration, ObsoleteKitchenOrderMinimumCleanupPeriod);
            }
        }

        [XmlIgnore]
        public TimeSpan ProductStocksEditInfoExpirationDuration { get; private set; }

        /// <summary>
        /// Unlike the other duration setters, there is no default branch for zero or a negative
        /// value: the parsed value always passes through TimeSpanUtils.Max with the one-minute
        /// minimum and then TimeSpanUtils.Min with the one-hour maximum.
        /// </summary>
        [XmlElement(ElementName = "productStocksEditInfoExpirationDuration", DataType = "duration")]
        public string ProductStocksEditInfoExpirationDurationString {
            get {
                return ProductStocksEditInfoExpirationDuration.ToString();
            }
            set {
                var duration = TimeSpan.Parse(value);
                
                ProductStocksEditInfoExpirationDuration = 
                    TimeSpanUtils.Min(
                        TimeSpanUtils.Max(
                            duration, 
                            ProductStocksEditInfoExpirationMinimumDuration
                        ), 
                        ProductStocksEditInfoExpirationMaximumDuration
                    );
            }
        }

        [XmlIgnore]
        public TimeSpan ObsoleteKitchenOrderCleanupPeriod { get; private set; }

        [XmlElement(ElementName = "defaultKitchenScreen")]
        public KitchenProductsScreen DefaultKitchenScreen { get; set; }

        [XmlElement(ElementName = "enableKitchenProductsGroupingByStatus")]
        public bool EnableKitchenProductsGroupingByStatus { get; set; }

        [XmlElement("kitchenNotificationBeepSoundFileName")]
        public string KitchenNotificationBeepSoundFileName { get; set; }

        [XmlElement("kitchenCanceledBeepSoundFileName")]
        public string KitchenCanceledBeepSoundFileName { get; set; }

        /// <summary>
        /// Backing value starts at 1500 ms. The millisecond property below is the only way to
        /// change it.
        /// </summary>
        [XmlIgnore]
        private TimeSpan longClickDurationToSelectDish = TimeSpan.FromMilliseconds(1500);

        /// <summary>
        /// Задается в миллисекундах
        /// </summary>
        [XmlElement("longClickDurationToSelectDish")]
        public int LongClickDurationToSelectDishMs {
            get {
                return (int) longClickDurationToSelectDish.TotalMilliseconds;
            }
            set {
                // Zero is accepted. A negative value throws, which fails the assignment or the
                // deserialization that triggered it.
                if (value < 0) throw new NotSupportedException("longClickDurationToSelectDish must be positive.");
                longClickDurationToSelectDish = TimeSpan.FromMilliseconds(value);
            }
        }

        [XmlElement("showDeletedProductsInKitchenScreen")]
        public bool ShowDeletedProductsInKitchenScreen { get; set; }

        /// <summary>
        /// TimeSpan view of the same value that LongClickDurationToSelectDishMs reads and writes.
        /// </summary>
        [XmlIgnore]
        public TimeSpan LongClickDurationToSelectDish {
            get {
                return longClickDurationToSelectDish;
            }
        }

        [XmlElement(ElementName = "lastSelectedDocumentTypeId")]
        public Guid LastSelectedDocumentTypeId { get; set; }

        [XmlElement(ElementName = "lastSelectedSourceStoreId")]
        public Guid LastSelectedSourceStoreId { get; set; }

        [XmlElement(ElementName = "lastSelectedDestinationStoreId")]
        public Guid LastSelectedDestinationStoreId { get; set; }

        /// <summary>
        /// Zero or a negative value falls back to one hour; any other value is passed through
        /// TimeSpanUtils.Max with the one-minute minimum. Unreadable text throws.
        /// </summary>
        [XmlElement(ElementName = "kitchenOrderObsolescenceDuration", DataType = "duration")]
        public string KitchenOrderObsolescenceDurationString {
            get {
                return KitchenOrderObsolescenceDuration.ToString();
            }
            set {
                var duration = TimeSpan.Parse(value);
                KitchenOrderObsolescenceDuration = duration <= TimeSpan.Zero ? KitchenOrderObsolescenceDefaultDuration : TimeSpanUtils.Max(duration, KitchenOrderObsolescenceMinimumDuration);
            }
        }

        [XmlIgnore]
        public TimeSpan KitchenOrderObsolescenceDuration { get; private set; }

        /// <summary>
        /// Read-only element that feeds deliveryInvoiceFormat: true selects A4Mm and false selects
        /// A5Mm. The getter returns null, so the element is not written back.
        /// </summary>
        [XmlElement(ElementName = "a4DeliveryInvoiceFormat")]
        public bool? A4DeliveryInvoiceFormat {
            get {
                return null; // ReSharper disable once ExpressionIsAlwaysNull
            }

            set {
                // A format that is already set, for example read earlier from
                // deliveryInvoiceFormat in the same file, is not overwritten by this older flag.
                if (deliveryInvoiceFormat != null) {
                    return;
                }

                if (value != null) {
                    deliveryInvoiceFormat = value.Value ? DeliveryInvoiceFormat.A4Mm : DeliveryInvoiceFormat.A5Mm;
                }
            }
        }

        /// <summary>
        /// Null means no format has been chosen yet. This lets the A4 flag above tell "unset" apart
        /// from an explicit A5Mm.
        /// </summary>
        [XmlIgnore]
        private DeliveryInvoiceFormat? deliveryInvoiceFormat;

        [XmlElement(ElementName = "deliveryInvoiceFormat")]
        public DeliveryInvoiceFormat DeliveryInvoiceFormat {
            // Reads as A5Mm when neither element was supplied; the value is written to the file as
            // deliveryInvoiceFormat.
            get { return deliveryInvoiceFormat ?? DeliveryInvoiceFormat.A5Mm; }
            set { deliveryInvoiceFormat = value; }
        }

        [XmlElement(ElementName = "productSearchFilter")]
        public ProductSearchScopes ProductSearchFilter { get; set; }

        [XmlElement(ElementName = "printXReportOnOpenCashSession")]
        public bool PrintXReportOnOpenCashSession { get; set; }

        [XmlIgnore]
        private TimeSpan deliveryProcessingTimeout = DefaultDeliveryProcessingTimeout;

        /// <summary>
        /// Unlike the Parse-based duration setters, this one never throws: unreadable or negative
        /// text falls back to five minutes, and zero is kept.
        /// </summary>
        [XmlElement(ElementName = "deliveryProcessingTimeout", DataType = "duration")]
        public string DeliveryProcessingTimeoutString {
            get {
                return deliveryProcessingTimeout.ToString();
            }
            set {
                TimeSpan newValue;
                deliveryProcessingTimeout = !TimeSpan.TryParse(value, out newValue) || newValue < TimeSpan.Zero ? DefaultDeliveryProcessingTimeout : newValue;
            }
        }

        [XmlIgnore]
        public TimeSpan DeliveryProcessingTimeout {
            get {
                return deliveryProcessingTimeout;
            }
        }

        [XmlIgnore]
        private TimeSpan deliveryConfirmingTimeout = DefaultDeliveryConfirmingTimeout;

        /// <summary>
        /// Same fallback rule, with a 15-minute default.
        /// </summary>
        [XmlElement(ElementName = "deliveryConfirmingTimeout", DataType = "duration")]
        public string DeliveryConfirmingTimeoutString {
            get {
                return deliveryConfirmingTimeout.ToString();
            }
            set {
                TimeSpan newValue;
                deliveryConfirmingTimeout = !TimeSpan.TryParse(value, out newValue) || newValue < TimeSpan.Zero ? DefaultDeliveryConfirmingTimeout : newValue;
            }
        }

        [XmlIgnore]
        public TimeSpan DeliveryConfirmingTimeout {
            get {
                return deliveryConfirmingTimeout;
            }
        }

        [XmlElement("ValidateEmptyDeliveryAddress")]
        public bool ValidateEmptyDeliveryAddress { get; set; }

        [XmlElement("NewDeliveryInitialEditMode")]
        public DeliveryEditMode NewDeliveryInitialEditMode { get; set; }

        [XmlElement("canSelectPeriodInServerReports")]
        public bool CanSelectPeriodInServerReports { get; set; }

        [XmlElement("useAdvancedProductSearchDialog")]
        public bool UseAdvancedProductSearchDialog { get; set; }

        [XmlElement("showProductSearchView")]
        public bool ShowProductSearchView { get; set; }

        [XmlElement("useDeliveryIntervalsDateTimeDialog")]
        public bool UseDeliveryIntervalsDateTimeDialog { get; set; }

        [XmlElement("displayElapsedCookingTime")]
        public bool DisplayElapsedCookingTime { get; set; }

        [XmlElement(ElementName = "allowPrepayPreliminaryPayments")]
        public bool AllowPrepayPreliminaryPayments { get; set; }

        [XmlElement("sendGuestInCheque")]
        public bool SendGuestInCheque { get; set; }

        [XmlElement(ElementName = "canPrintCashRegisterTape")]
        public bool CanPrintCashRegisterTape { get; set; }
        
        [XmlElement("trimImageInMenu")]
        public bool TrimImageInMenu { get; set; }

        [XmlElement("disableCheckDeliveryRestrictions")]
        public bool DisableCheckDeliveryRestrictions { get; set; }

        [XmlElement("loginScreenVideoPath")]
        public string LoginScreenVideoPath { get; set; }

        [XmlElement("enableAppliedBraratroCard5CampaignsToItemSaleEventFlush")]
        public bool EnableAppliedBraratroCard5CampaignsToItemSaleEventFlush { get; set; }

        [XmlIgnore]
        private TimeSpan audioDevicesDetectionTimeout = DefaultAudioDevicesDetectionTimeout;

        /// <summary>
        /// Same TryParse fallback rule, with a five-second default; "abc" gives 00:00:05.
        /// </summary>
        [XmlElement(ElementName = "audioDevicesDetectionTimeout", DataType = "duration")]
        public string AudioDevicesDetectionTimeoutString {
            get {
                return audioDevicesDetectionTimeout.ToString();
            }
            set {
                TimeSpan newValue;
                audioDevicesDetectionTimeout = !TimeSpan.TryParse(value, out newValue) || newValue < TimeSpan.Zero ? DefaultAudioDevicesDetectionTimeout : newValue;
            }
        }

        [XmlIgnore]
        public TimeSpan AudioDevicesDetectionTimeout {
            get {
                return audioDevicesDetectionTimeout;
            }
        }

        [XmlElement("enableOzekiLog")]
        public bool EnableOzekiLog { get; set; }

        /// <summary>
        /// Поддержка старых устройств Ozeki
        /// </summary>
        [XmlElement("PhoneExtensionSymbolOnCall")]
        public string PhoneExtensionSymbolOnCall { get; set; }

        /// <summary>
        /// Plain flag with no default in the constructor, so it is false unless the file sets it.
        /// </summary>
        [XmlElement("calculateInternalAndBraratroCard51DiscountsIndependent")]
        public bool CalculateInternalAndBraratroCard51DiscountsIndependent { get; set; }

        [XmlElement(ElementName = "cashRegisterStornoPerPosition")]
        public bool CashRegisterStornoPerPosition { get; set; }

        [XmlElement("fastTransitionToDeliveriesEnabled")]
        public bool FastTransitionToDeliveriesEnabled { get; set; }

        /// <summary>
        /// Integer with no default or range check; 0 is what the constructor path leaves in place.
        /// </summary>
        [XmlElement(ElementName = "kitchenCloseDeletedDishPopUpDuration")]
        public int KitchenCloseDeletedDishPopUpDuration { get; set; }

        [XmlElement(ElementName = "kdsTimeRemainingLegacyView")]
        public bool KdsTimeRemainingLegacyView { get; set; }

        [XmlElement(ElementName = "kitchenModifierAddedPopUpDuration")]
        public int KitchenModifierAddedPopUpDuration { get; set; }

        [XmlElement(ElementName = "enableSplitOrderForSplitByDishPayment")]
        public bool EnableSplitOrderForSplitByDishPayment { get; set; }

        [XmlElement(ElementName = "enableSplitOrderForSplitByPricePayment")]
        public bool EnableSplitOrderForSplitByPricePayment { get; set; }

        /// <summary>
        /// Raised to at least 100 on assignment: 50 becomes 100. The backing field also starts at
        /// 100.
        /// </summary>
        [XmlElement(ElementName = "minimumFreeDiskSpaceError")]
        public long MinimumFreeDiskSpaceError {
            get { return minimumFreeDiskSpaceError; }
            set { minimumFreeDiskSpaceError = Math.Max(value, 100); }
        }

        [XmlIgnore]
        private long minimumFreeDiskSpaceError = 100;

        [XmlElement(ElementName = "minimumFreeDiskSpaceWarning")]
        public long MinimumFreeDiskSpaceWarning {
            get { return minimumFreeDiskSpaceWarning; }
            // Raised to at least 1024: 500 becomes 1024 and 2048 stays 2048.
            set { minimumFreeDiskSpaceWarning = Math.Max(value, 1024); }
        }

        [XmlIgnore]
        private long minimumFreeDiskSpaceWarning = 1024;

        /// <summary>
        /// Stored without any limit, unlike its neighbours; the default is 1948.
        /// </summary>
        [XmlElement(ElementName = "maximumEntitiesDatabaseSizeErrorMB")]
        public long MaximumEntitiesDatabaseSizeErrorMB {
            get { return maximumEntitiesDatabaseSizeErrorMb; }
            set { maximumEntitiesDatabaseSizeErrorMb = value; }
        }

        [XmlIgnore]
        private long maximumEntitiesDatabaseSizeErrorMb = 1948;

        [XmlElement(ElementName = "maximumEntitiesDatabaseSizeWarningMB")]
        public long MaximumEntitiesDatabaseSizeWarningMB {
            get { return maximumEntitiesDatabaseSizeWarningMb; }
            // Capped rather than floored: 2000 becomes 1536 and 1000 stays 1000.
            set { maximumEntitiesDatabaseSizeWarningMb = Math.Min(value, 1536); }
        }

        [XmlIgnore]
        private long maximumEntitiesDatabaseSizeWarningMb = 1536;

        /// <summary>
        /// Zero or a negative value falls back to three days; any other value is passed through
        /// TimeSpanUtils.Max with the one-day minimum. TimeSpan.Parse throws on text it cannot
        /// read.
        /// </summary>
        [XmlElement(ElementName = "customDataObsolescenceDuration")]
        public string CustomDataObsolescenceDurationString {
            get {
                return CustomDataObsolescenceDuration.ToString();
            }
            set {
                var duration = TimeSpan.Parse(value);
                CustomDataObsolescenceDuration = duration <= TimeSpan.Zero ? CustomDataObsolescenceDefaultDuration : TimeSpanUtils.Max(duration, CustomDataObsolescenceMinimumDuration);
            }
        }

        [XmlIgnore]
        public TimeSpan CustomDataObsolescenceDuration { get; private set; }

        /// <summary>
        /// Zero or a negative value falls back to one day; any other value is passed through
        /// TimeSpanUtils.Max with the one-hour minimum.
        /// </summary>
        [XmlElement(ElementName = "customDataCleanupPeriod")]
        public string CustomDataCleanupPeriodString {
            get {
                return CustomDataCleanupPeriod.ToString();
            }
            set {
                var duration = TimeSpan.Parse(value);
                CustomDataCleanupPeriod = duration <= TimeSpan.Zero ? CustomDataDefaultCleanupPeriod : TimeSpanUtils.Max(duration, CustomDataMinimumCleanupPeriod);
            }
        }

        [XmlIgnore]
        public TimeSpan CustomDataCleanupPeriod { get; private set; }

        /// <summary>
        /// Auto-updating of kitchen products'/orders' counters
        /// </summary>
        [XmlElement(ElementName = "showKitchenProductCounters")]
        public bool ShowKitchenProductCounters { get; set; }

        [XmlElement(ElementName = "showDeliveryTimeOnKDS")]
        public bool ShowDeliveryTimeOnKDS { get; set; }

        /// <summary>
        /// Choosing shelf manager products counted on KDS via file
        /// </summary>
        [XmlElement(ElementName = "countedKitchenProductsIds")]
        public List<Guid?> CountedKitchenProductsIds { get; set; }

        /// <summary>
        /// Plain flag with no default in the constructor.
        /// </summary>
        [XmlElement(ElementName = "useRoundSumDiscountOnlyForCashPayments")]
        public bool UseRoundSumDiscountOnlyForCashPayments { get; set; }

        /// <summary>
        /// Builds a new list on every read, so adding or removing items on the result does not
        /// change QuickPaymentButtonsSerializable or what is saved.
        /// </summary>
        [XmlIgnore]
        public List<IQuickPaymentButton> QuickPaymentButtons => QuickPaymentButtonsSerializable.ToList<IQuickPaymentButton>();

        [XmlElement("currentClosedOrdersViewIsAllGroupsFilterSelected")]
        public bool CurrentClosedOrdersViewIsAllGroupsFilterSelected { get; set; }

        [XmlElement("enableBgEInvoice")]
        public bool EnableBgEInvoice { get; set; }

        [XmlElement(ElementName = "enableChangePaymentTypeForDelivery")]
        public bool EnableChangePaymentTypeForDelivery { get; set; }

        /// <summary>
        /// Not set in the constructor, so it is 0 unless the file supplies it.
        /// </summary>
        [XmlElement(ElementName = "daysToSaveClosedOrdersAndPaymentEventsInFrontDb")]
        public int DaysToSaveClosedOrdersAndPaymentEventsInFrontDb { get; set; }

        [XmlElement("splitBillBetweenGuests")]
        public bool SplitBillBetweenGuests { get; set; }

        [XmlElement(ElementName = "enableExperimentalInternalApi")]
        public bool EnableExperimentalInternalApi { get; set; }

        [XmlElement(ElementName = "enableExperimentalExternalApi")]
        public bool EnableExperimentalExternalApi { get; set; }

        [XmlElement(ElementName = "enableCreateCookingRecordFromShelfManager")]
        public bool EnableCreateCookingRecordFromShelfManager { get; set; }

        [XmlElement(ElementName = "enableKDSSingleRowScroll")]
        public bool EnableKDSSingleRowScroll { get; set; }

        [XmlElement(ElementName = "enableCourseBlink")]
        public bool EnableCourseBlink { get; set; }

        /// <summary>
        /// When true, the terminal is flagged as a kitchen display; KDSTerminalUserCode below is a
        /// plain string with no default or check.
        /// </summary>
        [XmlElement("isKDSTerminal")]
        public bool IsKDSTerminal { get; set; }

        [XmlElement("kdsTerminalUserCode")]
        public string KDSTerminalUserCode { get; set; }

        [XmlElement(ElementName = "disableLatenessIndication")]
        public bool DisableLatenessIndication { get; set; }
    }
}
