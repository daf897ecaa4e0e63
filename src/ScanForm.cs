/*
 * Runs a desktop window that starts a game process or attaches to one, then watches it until it
 * exits, writing session, lap, process-scan and memory-scan records into per-driver log files. The
 * constructor reads optional flag settings and logs the command-line options. OnFormLoad finds the
 * game folder, the driver data folder and the optional helper programs, fills the driver list, and
 * in unattended mode may start a run at once. A run goes from Start through StartGame and a
 * two-second startTimer into RunScan, whose loop pumps UI messages so the 500 ms process timer,
 * the file watcher and FormClosing keep working while the loop holds the UI thread. Shared fields
 * such as gameProcessId, isScanning, processAttached, trackName and the logger tie these handlers
 * together, and OpenLog decides when a new log file begins.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using CustomControls;

/// <summary>
/// The constructor and OnFormLoad read the static option fields below, so those options take effect
/// only when they are assigned before the form is built.
/// </summary>
internal sealed class ScanForm : Form {
	private IContainer components;
	private RoundedButton buttonAttach;
	private RoundedButton buttonExit;
	private RoundedButton buttonStart;
	private Label labelPluginStatus;
	private Label labelProcessStatus;
	private Timer processTimer;
	private ComboBox comboBoxDriver;
	private Timer startTimer;
	private Label labelLogFile;
	private Label labelDriver;
	private Label labelDataPath;
	private FileSystemWatcher fileSystemWatcher;
	private CheckBox checkBoxFullProc;
	private RoundedButton buttonAbout;
	private RoundedButton buttonCleanLogs;
	private Label labelBestLap;
	private Label labelSession;
	private Label labelTrack;
	private CheckBox checkBoxHighVoltage;
	private TextBox textBoxExternalApp;
	private CheckBox checkBoxExternalApp;
	private RoundedButton buttonBrowse;
	private OpenFileDialog openFileDialog;
	private GradientProgressBar progressBar;
	private CheckBox checkBoxVerbose;

	/// <summary>
	/// Loop condition for RunScan. Start clears it before a launch, OnFormClosing clears it to end
	/// a running scan, and the loop clears it when the game is gone or a read fails.
	/// </summary>
	private bool isScanning;
	/// <summary>
	/// Set by StartGame and by OnProcessTimerTick when the tracked id is alive; while it is true,
	/// RunScan's loop skips its own check for the game having exited.
	/// </summary>
	private bool processAttached;
	private AddressTable addressTable;
	private ProcessWatcher processWatcher;
	private Logger logger;
	/// <summary>
	/// Best lap of the current session, where 0 means none yet; it is reset to 0 on every change of
	/// session type.
	/// </summary>
	private double sessionBestLap;
	/// <summary>
	/// Best lap across sessions. It is reset on leaving a Race or entering a Qualify session, and
	/// each improvement starts a new log file whose name includes the time.
	/// </summary>
	private double bestLap;
	private SessionType sessionType;
	/// <summary>
	/// Id of the game this tool started or attached to. Values below 1 mean none, and OnFormLoad
	/// leaves it at -1.
	/// </summary>
	private int gameProcessId = -1;
	/// <summary>
	/// Last process launched by StartProcess; it is kept only so its id can be logged.
	/// </summary>
	private Process externalProcess;

	/// <summary>
	/// Win32 INI reader used by ReadIniValue. It copies the value into lpReturnedString, which is
	/// why the caller passes a preallocated buffer string.
	/// </summary>
	[DllImport( "KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall )]
	private static extern int GetPrivateProfileString( string lpAppName, string lpKeyName, string lpDefault, string lpReturnedString, int nSize, string lpFileName );

	/// <summary>
	/// Game folder with a trailing separator, set in OnFormLoad. Other paths are built by plain
	/// concatenation onto it, so the separator must stay.
	/// </summary>
	private string rootPath = string.Empty;
	/// <summary>
	/// Cache that ReadPathSetting fills on its first call and reuses afterwards.
	/// </summary>
	private string settingsRoot = string.Empty;
	/// <summary>
	/// Empty when FindHighVoltagePath finds no helper program; every use of the helper tests this
	/// first.
	/// </summary>
	private string highVoltagePath = string.Empty;
	/// <summary>
	/// Stays true until OnFormLoad has applied its settings. While it is true, OnFormClosing skips
	/// the check for a running game.
	/// </summary>
	private bool isLoading = true;
	private string gameName = StringResources.Get( -1179149609 );
	/// <summary>
	/// Track of the current log. Driver-file and session values are compared against it to decide
	/// when OpenLog starts a new file.
	/// </summary>
	private string trackName = string.Empty;
	/// <summary>
	/// Name last logged by PollProcessState, so each record name is logged once until a different
	/// one appears.
	/// </summary>
	private string lastRecordName = string.Empty;
	/// <summary>
	/// Source of the session and lap snapshots that RunScan polls.
	/// </summary>
	private SessionClient sessionClient = new SessionClient( 1.5 );
	/// <summary>
	/// When true, loading, starting and scanning all require CheckPluginInstalled, and RunScan
	/// polls sessionClient.
	/// </summary>
	private bool requirePlugin = true;
	/// <summary>
	/// Used only to pick the progress bar's activity value.
	/// </summary>
	private Random random = new Random();
	/// <summary>
	/// Formatted once per form instance, so every log file of one run carries the same stamp.
	/// </summary>
	private string sessionStamp = DateTime.Now.ToString( StringResources.Get( -1179149627 ) );
	/// <summary>
	/// Source text for BuildKeyFragment, which takes 15 characters from an offset of up to 6, so it
	/// needs at least 21 characters.
	/// </summary>
	internal readonly string seedText = StringResources.Get( -1179149589 );

	/// <summary>
	/// Driver data folder from GetUserDataPath; each driver has its own subfolder here.
	/// </summary>
	private static string dataPath = string.Empty;
	/// <summary>
	/// The verbose checkbox also sets this. RunScan reads it on every scan to choose the scan
	/// intervals.
	/// </summary>
	internal static bool verboseMode = false;
	internal static bool unattendedMode = false;
	internal static string extraArgument = string.Empty;
	internal static string secondaryArgument = string.Empty;
	internal static string driverArgument = string.Empty;
	internal static bool forceFullProc = false;
	internal static bool forceHighVoltage = false;
	internal static string externalAppPath = string.Empty;
	/// <summary>
	/// Built during static initialization through GetVersionString, before any form exists.
	/// </summary>
	internal static string windowTitle = Application.ProductName + StringResources.Get( -1179155396 ) + GetVersionString() + StringResources.Get( -1179155403 );

	/// <summary>
	/// Builds the helpers first, because the logger is used by the INI and option logging below.
	/// Controls are created last, in InitializeComponent, so nothing before that call may touch
	/// them.
	/// </summary>
	internal ScanForm() {
		this.addressTable = new AddressTable( this.gameName.ToLowerInvariant() );
		this.processWatcher = new ProcessWatcher();
		this.logger = new Logger( BuildKeyFragment() );

		string iniPath = Path.GetDirectoryName( Application.ExecutablePath ) + Path.DirectorySeparatorChar + StringResources.Get( -1179150072 );
		// Without the INI file the address table gets no flags from here and BuildAddressTable is
		// not called; only the absence is logged.
		if ( File.Exists( iniPath ) ) {
			IniReader ini = new IniReader( iniPath, false, StringResources.Get( -1179150022 ) );
			// Flags are cleared first and then set one key at a time, only for the keys present in
			// that section, so a key missing from the file leaves its flag unset.
			this.addressTable.ClearFlags();
			if ( ini.KeyExists( StringResources.Get( -1179150030 ), StringResources.Get( -1179150044 ) ) ) {
				this.addressTable.SetFlag( StringResources.Get( -1179150044 ), ini.ReadBool( StringResources.Get( -1179150030 ), StringResources.Get( -1179150044 ) ) );
			}
			if ( ini.KeyExists( StringResources.Get( -1179150030 ), StringResources.Get( -1179149995 ) ) ) {
				this.addressTable.SetFlag( StringResources.Get( -1179149995 ), ini.ReadBool( StringResources.Get( -1179150030 ), StringResources.Get( -1179149995 ) ) );
			}
			if ( ini.KeyExists( StringResources.Get( -1179150030 ), StringResources.Get( -1179150011 ) ) ) {
				this.addressTable.SetFlag( StringResources.Get( -1179150011 ), ini.ReadBool( StringResources.Get( -1179150030 ), StringResources.Get( -1179150011 ) ) );
			}
			if ( ini.KeyExists( StringResources.Get( -1179150030 ), StringResources.Get( -1179149963 ) ) ) {
				this.addressTable.SetFlag( StringResources.Get( -1179149963 ), ini.ReadBool( StringResources.Get( -1179150030 ), StringResources.Get( -1179149963 ) ) );
			}
			if ( ini.KeyExists( StringResources.Get( -1179150030 ), StringResources.Get( -1179149977 ) ) ) {
				this.addressTable.SetFlag( StringResources.Get( -1179149977 ), ini.ReadBool( StringResources.Get( -1179150030 ), StringResources.Get( -1179149977 ) ) );
			}
			// The table is built only after every flag present in the file has been applied.
			this.addressTable.BuildAddressTable();
			this.logger.Add( Logger.LogLevel.Startup, StringResources.Get( -1179149934 ) + Path.GetDirectoryName( Application.ExecutablePath ) + Path.DirectorySeparatorChar + StringResources.Get( -1179149938 ) );
			this.logger.Add( Logger.LogLevel.Startup, StringResources.Get( -1179149898 ) + this.addressTable.DescribeFlags() );
		} else {
			this.logger.Add( Logger.LogLevel.Startup, StringResources.Get( -1179149934 ) + Path.GetDirectoryName( Application.ExecutablePath ) + Path.DirectorySeparatorChar + StringResources.Get( -1179149863 ) );
			this.logger.Add( Logger.LogLevel.Startup, StringResources.Get( -1179149882 ) );
		}

		//-------------------------------------------------------------------
		// Log command line options

		if ( verboseMode ) {
			this.logger.Add( Logger.LogLevel.Startup, StringResources.Get( -1179150336 ) + ( verboseMode ? StringResources.Get( -1179150247 ) : StringResources.Get( -1179150304 ) ) );
		}
		// Each option is logged only when it was given, so the startup log lists just the options
		// in use.
		if ( driverArgument != string.Empty ) {
			this.logger.Add( Logger.LogLevel.Startup, StringResources.Get( -1179150253 ) + driverArgument );
		}
		if ( extraArgument != string.Empty ) {
			this.logger.Add( Logger.LogLevel.Startup, StringResources.Get( -1179150209 ) + extraArgument );
		}
		if ( secondaryArgument != string.Empty ) {
			this.logger.Add( Logger.LogLevel.Startup, StringResources.Get( -1179150181 ) + secondaryArgument );
		}
		if ( unattendedMode ) {
			this.logger.Add( Logger.LogLevel.Startup, StringResources.Get( -1179150152 ) + ( unattendedMode ? StringResources.Get( -1179150247 ) : StringResources.Get( -1179150304 ) ) );
		}
		if ( forceFullProc ) {
			this.logger.Add( Logger.LogLevel.Startup, StringResources.Get( -1179150176 ) + ( forceFullProc ? StringResources.Get( -1179150247 ) : StringResources.Get( -1179150304 ) ) );
		}
		if ( forceHighVoltage ) {
			this.logger.Add( Logger.LogLevel.Startup, StringResources.Get( -1179150131 ) + ( forceHighVoltage ? StringResources.Get( -1179150247 ) : StringResources.Get( -1179150304 ) ) );
		}
		if ( externalAppPath != string.Empty ) {
			this.logger.Add( Logger.LogLevel.Startup, StringResources.Get( -1179150112 ) + externalAppPath );
		}

		InitializeComponent();
	}

	/// <summary>
	/// Disposes the designer container, which owns both timers; base.Dispose then disposes the
	/// child controls through the form.
	/// </summary>
	protected override void Dispose( bool disposing ) {
		if ( disposing && ( components != null ) ) {
			components.Dispose();
		}
		base.Dispose( disposing );
	}

	/// <summary>
	/// Creates and wires every control. processTimer ticks every 500 ms and startTimer after 2000
	/// ms. The watcher's SynchronizingObject is this form, so OnWatcherChanged runs on the UI
	/// thread. buttonStart starts disabled until a real driver is selected. The fileSystemWatcher
	/// is wrapped in BeginInit and EndInit, and layout is suspended while the controls are added.
	/// </summary>
	private void InitializeComponent() {
		this.components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager( typeof( ScanForm ) );
		this.labelPluginStatus = new Label();
		this.labelProcessStatus = new Label();
		this.processTimer = new Timer( this.components );
		this.comboBoxDriver = new ComboBox();
		this.startTimer = new Timer( this.components );
		this.labelLogFile = new Label();
		this.labelDriver = new Label();
		this.labelDataPath = new Label();
		this.fileSystemWatcher = new FileSystemWatcher();
		this.checkBoxFullProc = new CheckBox();
		this.labelSession = new Label();
		this.labelBestLap = new Label();
		this.labelTrack = new Label();
		this.checkBoxHighVoltage = new CheckBox();
		this.checkBoxExternalApp = new CheckBox();
		this.textBoxExternalApp = new TextBox();
		this.openFileDialog = new OpenFileDialog();
		this.checkBoxVerbose = new CheckBox();
		this.progressBar = new GradientProgressBar();
		this.buttonBrowse = new RoundedButton();
		this.buttonCleanLogs = new RoundedButton();
		this.buttonAbout = new RoundedButton();
		this.buttonStart = new RoundedButton();
		this.buttonExit = new RoundedButton();
		this.buttonAttach = new RoundedButton();
		( (ISupportInitialize)( this.fileSystemWatcher ) ).BeginInit();
		this.SuspendLayout();
		//
		// labelPluginStatus
		//
		this.labelPluginStatus.AutoSize = true;
		this.labelPluginStatus.BackColor = Color.Transparent;
		this.labelPluginStatus.Font = new Font( StringResources.Get( -1179148930 ), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.labelPluginStatus.ForeColor = Color.Lime;
		this.labelPluginStatus.Location = new Point( 6, 40 );
		this.labelPluginStatus.Name = StringResources.Get( -1179148949 );
		this.labelPluginStatus.Size = new Size( 52, 13 );
		this.labelPluginStatus.TabIndex = 11;
		this.labelPluginStatus.Text = StringResources.Get( -1179148900 );
		//
		// labelProcessStatus
		//
		this.labelProcessStatus.AutoSize = true;
		this.labelProcessStatus.BackColor = Color.Transparent;
		this.labelProcessStatus.Font = new Font( StringResources.Get( -1179148930 ), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.labelProcessStatus.ForeColor = Color.White;
		this.labelProcessStatus.Location = new Point( 6, 63 );
		this.labelProcessStatus.Name = StringResources.Get( -1179148918 );
		this.labelProcessStatus.Size = new Size( 24, 13 );
		this.labelProcessStatus.TabIndex = 12;
		this.labelProcessStatus.Text = StringResources.Get( -1179148921 );
		//
		// processTimer
		//
		this.processTimer.Interval = 500;
		this.processTimer.Tick += new EventHandler( this.OnProcessTimerTick );
		//
		// comboBoxDriver
		//
		this.comboBoxDriver.BackColor = Color.FromArgb( 64, 64, 64 );
		this.comboBoxDriver.DropDownStyle = ComboBoxStyle.DropDownList;
		this.comboBoxDriver.FlatStyle = FlatStyle.Flat;
		this.comboBoxDriver.Font = new Font( StringResources.Get( -1179148930 ), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.comboBoxDriver.ForeColor = Color.White;
		this.comboBoxDriver.FormattingEnabled = true;
		this.comboBoxDriver.Location = new Point( 58, 9 );
		this.comboBoxDriver.Name = StringResources.Get( -1179148879 );
		this.comboBoxDriver.Size = new Size( 294, 21 );
		this.comboBoxDriver.TabIndex = 1;
		this.comboBoxDriver.SelectedIndexChanged += new EventHandler( this.OnDriverSelectedIndexChanged );
		//
		// startTimer
		//
		this.startTimer.Interval = 2000;
		this.startTimer.Tick += new EventHandler( this.OnStartTimerTick );
		//
		// labelLogFile
		//
		this.labelLogFile.AutoEllipsis = true;
		this.labelLogFile.BackColor = Color.Transparent;
		this.labelLogFile.Font = new Font( StringResources.Get( -1179148930 ), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.labelLogFile.ForeColor = Color.White;
		this.labelLogFile.Location = new Point( 6, 85 );
		this.labelLogFile.Name = StringResources.Get( -1179148895 );
		this.labelLogFile.Size = new Size( 469, 15 );
		this.labelLogFile.TabIndex = 15;
		this.labelLogFile.Text = StringResources.Get( -1179148834 );
		//
		// labelDriver
		//
		this.labelDriver.AutoSize = true;
		this.labelDriver.BackColor = Color.Transparent;
		this.labelDriver.Font = new Font( StringResources.Get( -1179148930 ), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.labelDriver.ForeColor = Color.White;
		this.labelDriver.Location = new Point( 6, 12 );
		this.labelDriver.Name = StringResources.Get( -1179148855 );
		this.labelDriver.Size = new Size( 40, 13 );
		this.labelDriver.TabIndex = 17;
		this.labelDriver.Text = StringResources.Get( -1179148858 );
		//
		// labelDataPath
		//
		this.labelDataPath.AutoEllipsis = true;
		this.labelDataPath.BackColor = Color.Transparent;
		this.labelDataPath.Font = new Font( StringResources.Get( -1179148930 ), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.labelDataPath.ForeColor = Color.White;
		this.labelDataPath.Location = new Point( 6, 110 );
		this.labelDataPath.Name = StringResources.Get( -1179148812 );
		this.labelDataPath.Size = new Size( 469, 16 );
		this.labelDataPath.TabIndex = 18;
		this.labelDataPath.Text = StringResources.Get( -1179149284 );
		//
		// fileSystemWatcher
		//
		this.fileSystemWatcher.EnableRaisingEvents = true;
		this.fileSystemWatcher.Filter = StringResources.Get( -1179149310 );
		this.fileSystemWatcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.LastAccess;
		this.fileSystemWatcher.SynchronizingObject = this;
		this.fileSystemWatcher.Changed += new FileSystemEventHandler( this.OnWatcherChanged );
		//
		// checkBoxFullProc
		//
		this.checkBoxFullProc.AutoSize = true;
		this.checkBoxFullProc.BackColor = Color.Transparent;
		this.checkBoxFullProc.FlatAppearance.MouseDownBackColor = Color.FromArgb( 255, 255, 128 );
		this.checkBoxFullProc.Font = new Font( StringResources.Get( -1179148930 ), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.checkBoxFullProc.ForeColor = Color.White;
		this.checkBoxFullProc.Location = new Point( 12, 187 );
		this.checkBoxFullProc.Name = StringResources.Get( -1179149250 );
		this.checkBoxFullProc.Size = new Size( 152, 17 );
		this.checkBoxFullProc.TabIndex = 2;
		this.checkBoxFullProc.Text = StringResources.Get( -1179149280 );
		this.checkBoxFullProc.UseVisualStyleBackColor = false;
		this.checkBoxFullProc.CheckedChanged += new EventHandler( this.OnFullProcCheckedChanged );
		//
		// labelSession
		//
		this.labelSession.AutoSize = true;
		this.labelSession.BackColor = Color.Transparent;
		this.labelSession.Font = new Font( StringResources.Get( -1179148930 ), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.labelSession.Location = new Point( 73, 365 );
		this.labelSession.Name = StringResources.Get( -1179149246 );
		this.labelSession.Size = new Size( 62, 13 );
		this.labelSession.TabIndex = 10002;
		this.labelSession.Text = StringResources.Get( -1179149197 );
		//
		// labelBestLap
		//
		this.labelBestLap.AutoSize = true;
		this.labelBestLap.BackColor = Color.Transparent;
		this.labelBestLap.Font = new Font( StringResources.Get( -1179148930 ), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.labelBestLap.Location = new Point( 222, 365 );
		this.labelBestLap.Name = StringResources.Get( -1179149210 );
		this.labelBestLap.Size = new Size( 79, 13 );
		this.labelBestLap.TabIndex = 10003;
		this.labelBestLap.Text = StringResources.Get( -1179149174 );
		//
		// labelTrack
		//
		this.labelTrack.AutoSize = true;
		this.labelTrack.BackColor = Color.Transparent;
		this.labelTrack.Font = new Font( StringResources.Get( -1179148930 ), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.labelTrack.Location = new Point( 73, 347 );
		this.labelTrack.Name = StringResources.Get( -1179149135 );
		this.labelTrack.Size = new Size( 52, 13 );
		this.labelTrack.TabIndex = 10004;
		this.labelTrack.Text = StringResources.Get( -1179149152 );
		//
		// checkBoxHighVoltage
		//
		this.checkBoxHighVoltage.AutoSize = true;
		this.checkBoxHighVoltage.BackColor = Color.Transparent;
		this.checkBoxHighVoltage.FlatAppearance.MouseDownBackColor = Color.FromArgb( 255, 255, 128 );
		this.checkBoxHighVoltage.Font = new Font( StringResources.Get( -1179148930 ), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.checkBoxHighVoltage.ForeColor = Color.White;
		this.checkBoxHighVoltage.Location = new Point( 12, 162 );
		this.checkBoxHighVoltage.Name = StringResources.Get( -1179149103 );
		this.checkBoxHighVoltage.Size = new Size( 126, 17 );
		this.checkBoxHighVoltage.TabIndex = 10005;
		this.checkBoxHighVoltage.Text = StringResources.Get( -1179149114 );
		this.checkBoxHighVoltage.UseVisualStyleBackColor = false;
		this.checkBoxHighVoltage.CheckedChanged += new EventHandler( this.OnHighVoltageCheckedChanged );
		//
		// checkBoxExternalApp
		//
		this.checkBoxExternalApp.AutoSize = true;
		this.checkBoxExternalApp.BackColor = Color.Transparent;
		this.checkBoxExternalApp.Font = new Font( StringResources.Get( -1179148930 ), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.checkBoxExternalApp.ForeColor = Color.White;
		this.checkBoxExternalApp.Location = new Point( 12, 137 );
		this.checkBoxExternalApp.Name = StringResources.Get( -1179149087 );
		this.checkBoxExternalApp.Size = new Size( 144, 17 );
		this.checkBoxExternalApp.TabIndex = 10006;
		this.checkBoxExternalApp.Text = StringResources.Get( -1179149546 );
		this.checkBoxExternalApp.UseVisualStyleBackColor = false;
		this.checkBoxExternalApp.CheckedChanged += new EventHandler( this.OnExternalAppCheckedChanged );
		//
		// textBoxExternalApp
		//
		this.textBoxExternalApp.BackColor = Color.FromArgb( 64, 64, 64 );
		this.textBoxExternalApp.Font = new Font( StringResources.Get( -1179148930 ), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.textBoxExternalApp.ForeColor = Color.White;
		this.textBoxExternalApp.Location = new Point( 158, 135 );
		this.textBoxExternalApp.Name = StringResources.Get( -1179149516 );
		this.textBoxExternalApp.Size = new Size( 281, 21 );
		this.textBoxExternalApp.TabIndex = 10007;
		this.textBoxExternalApp.Validating += new CancelEventHandler( this.OnExternalAppValidating );
		this.textBoxExternalApp.Validated += new EventHandler( this.OnExternalAppValidated );
		//
		// openFileDialog
		//
		this.openFileDialog.FileName = StringResources.Get( -1179149479 );
		this.openFileDialog.Filter = StringResources.Get( -1179149483 );
		this.openFileDialog.Title = StringResources.Get( -1179149443 );
		//
		// checkBoxVerbose
		//
		this.checkBoxVerbose.AutoSize = true;
		this.checkBoxVerbose.BackColor = Color.Transparent;
		this.checkBoxVerbose.FlatAppearance.MouseDownBackColor = Color.FromArgb( 255, 255, 128 );
		this.checkBoxVerbose.Font = new Font( StringResources.Get( -1179148930 ), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.checkBoxVerbose.ForeColor = Color.White;
		this.checkBoxVerbose.Location = new Point( 183, 187 );
		this.checkBoxVerbose.Name = StringResources.Get( -1179149422 );
		this.checkBoxVerbose.Size = new Size( 90, 17 );
		this.checkBoxVerbose.TabIndex = 10010;
		this.checkBoxVerbose.Text = StringResources.Get( -1179149437 );
		this.checkBoxVerbose.UseVisualStyleBackColor = false;
		this.checkBoxVerbose.CheckedChanged += new EventHandler( this.OnVerboseCheckedChanged );
		//
		// progressBar
		//
		this.progressBar.BackColor = Color.FromArgb( 50, 50, 50 );
		this.progressBar.ForeColor = Color.FromArgb( 0, 186, 255 );
		this.progressBar.SetBackShade( 80 );
		this.progressBar.SetForeShade( 30 );
		this.progressBar.SetBorderWidth( 1 );
		this.progressBar.Location = new Point( 1, 208 );
		this.progressBar.Name = StringResources.Get( -1179149386 );
		this.progressBar.Size = new Size( 483, 7 );
		this.progressBar.TabIndex = 10009;
		//
		// buttonBrowse
		//
		this.buttonBrowse.Font = new Font( StringResources.Get( -1179148930 ), 8.25F, FontStyle.Bold, GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.buttonBrowse.ForeColor = Color.White;
		this.buttonBrowse.SetStyle( ButtonStyle.Flat );
		this.buttonBrowse.SetBorderColor( Color.Silver );
		this.buttonBrowse.SetHighlightColor( Color.FromArgb( 0, 186, 255 ) );
		this.buttonBrowse.SetShadowColor( Color.Black );
		this.buttonBrowse.Location = new Point( 439, 135 );
		this.buttonBrowse.Name = StringResources.Get( -1179149348 );
		this.buttonBrowse.SetGradientTop( Color.DimGray );
		this.buttonBrowse.SetGradientBottom( Color.DimGray );
		this.buttonBrowse.SetTextShadowColor( Color.Black );
		this.buttonBrowse.SetHoverBorderColor( Color.FromArgb( 0, 186, 255 ) );
		this.buttonBrowse.SetHoverTop( Color.LightSkyBlue );
		this.buttonBrowse.SetHoverBottom( Color.FromArgb( 0, 186, 255 ) );
		this.buttonBrowse.SetCorners( Corners.TopRight | Corners.BottomRight );
		this.buttonBrowse.Size = new Size( 36, 20 );
		this.buttonBrowse.SetAppearance( ButtonAppearance.Gradient );
		this.buttonBrowse.TabIndex = 10008;
		this.buttonBrowse.Text = StringResources.Get( -1179149375 );
		this.buttonBrowse.Click += new EventHandler( this.OnBrowseClick );
		//
		// buttonCleanLogs
		//
		this.buttonCleanLogs.Font = new Font( StringResources.Get( -1179148930 ), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.buttonCleanLogs.ForeColor = Color.White;
		this.buttonCleanLogs.SetStyle( ButtonStyle.Flat );
		this.buttonCleanLogs.SetBorderColor( Color.Silver );
		this.buttonCleanLogs.SetHighlightColor( Color.FromArgb( 0, 186, 255 ) );
		this.buttonCleanLogs.SetShadowColor( Color.Black );
		this.buttonCleanLogs.Location = new Point( 281, 159 );
		this.buttonCleanLogs.Name = StringResources.Get( -1179149317 );
		this.buttonCleanLogs.SetGradientTop( Color.DimGray );
		this.buttonCleanLogs.SetGradientBottom( Color.DimGray );
		this.buttonCleanLogs.SetTextShadowColor( Color.Black );
		this.buttonCleanLogs.SetHoverBorderColor( Color.FromArgb( 0, 186, 255 ) );
		this.buttonCleanLogs.SetHoverTop( Color.LightSkyBlue );
		this.buttonCleanLogs.SetHoverBottom( Color.FromArgb( 0, 186, 255 ) );
		this.buttonCleanLogs.SetCorners( Corners.All );
		this.buttonCleanLogs.Size = new Size( 94, 22 );
		this.buttonCleanLogs.SetAppearance( ButtonAppearance.Gradient );
		this.buttonCleanLogs.TabIndex = 10001;
		this.buttonCleanLogs.Text = StringResources.Get( -1179149342 );
		this.buttonCleanLogs.Click += new EventHandler( this.OnCleanLogsClick );
		//
		// buttonAbout
		//
		this.buttonAbout.Font = new Font( StringResources.Get( -1179148930 ), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.buttonAbout.ForeColor = Color.White;
		this.buttonAbout.SetStyle( ButtonStyle.Flat );
		this.buttonAbout.SetBorderColor( Color.Silver );
		this.buttonAbout.SetHighlightColor( Color.FromArgb( 0, 186, 255 ) );
		this.buttonAbout.SetShadowColor( Color.Black );
		this.buttonAbout.Location = new Point( 381, 159 );
		this.buttonAbout.Name = StringResources.Get( -1179149802 );
		this.buttonAbout.SetGradientTop( Color.DimGray );
		this.buttonAbout.SetGradientBottom( Color.DimGray );
		this.buttonAbout.SetTextShadowColor( Color.Black );
		this.buttonAbout.SetHoverBorderColor( Color.FromArgb( 0, 186, 255 ) );
		this.buttonAbout.SetHoverTop( Color.LightSkyBlue );
		this.buttonAbout.SetHoverBottom( Color.FromArgb( 0, 186, 255 ) );
		this.buttonAbout.SetCorners( Corners.All );
		this.buttonAbout.Size = new Size( 94, 22 );
		this.buttonAbout.SetAppearance( ButtonAppearance.Gradient );
		this.buttonAbout.TabIndex = 5;
		this.buttonAbout.Text = StringResources.Get( -1179149820 );
		this.buttonAbout.Click += new EventHandler( this.OnAboutClick );
		//
		// buttonStart
		//
		this.buttonStart.Enabled = false;
		this.buttonStart.Font = new Font( StringResources.Get( -1179148930 ), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.buttonStart.ForeColor = Color.White;
		this.buttonStart.SetStyle( ButtonStyle.Flat );
		this.buttonStart.SetBorderColor( Color.Silver );
		this.buttonStart.SetHighlightColor( Color.FromArgb( 0, 186, 255 ) );
		this.buttonStart.SetShadowColor( Color.Black );
		this.buttonStart.Location = new Point( 281, 184 );
		this.buttonStart.Name = StringResources.Get( -1179149761 );
		this.buttonStart.SetGradientTop( Color.DimGray );
		this.buttonStart.SetGradientBottom( Color.DimGray );
		this.buttonStart.SetTextShadowColor( Color.Black );
		this.buttonStart.SetHoverBorderColor( Color.FromArgb( 0, 186, 255 ) );
		this.buttonStart.SetHoverTop( Color.LightSkyBlue );
		this.buttonStart.SetHoverBottom( Color.FromArgb( 0, 186, 255 ) );
		this.buttonStart.SetCorners( Corners.All );
		this.buttonStart.Size = new Size( 94, 22 );
		this.buttonStart.SetAppearance( ButtonAppearance.Gradient );
		this.buttonStart.TabIndex = 3;
		this.buttonStart.Text = StringResources.Get( -1179149790 );
		this.buttonStart.Click += new EventHandler( this.OnStartClick );
		//
		// buttonExit
		//
		this.buttonExit.Font = new Font( StringResources.Get( -1179148930 ), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.buttonExit.ForeColor = Color.White;
		this.buttonExit.SetStyle( ButtonStyle.Flat );
		this.buttonExit.SetBorderColor( Color.Silver );
		this.buttonExit.SetHighlightColor( Color.FromArgb( 0, 186, 255 ) );
		this.buttonExit.SetShadowColor( Color.Black );
		this.buttonExit.Location = new Point( 381, 184 );
		this.buttonExit.Name = StringResources.Get( -1179149738 );
		this.buttonExit.SetGradientTop( Color.DimGray );
		this.buttonExit.SetGradientBottom( Color.DimGray );
		this.buttonExit.SetTextShadowColor( Color.Black );
		this.buttonExit.SetHoverBorderColor( Color.FromArgb( 0, 186, 255 ) );
		this.buttonExit.SetHoverTop( Color.LightSkyBlue );
		this.buttonExit.SetHoverBottom( Color.FromArgb( 0, 186, 255 ) );
		this.buttonExit.SetCorners( Corners.All );
		this.buttonExit.Size = new Size( 94, 22 );
		this.buttonExit.SetAppearance( ButtonAppearance.Gradient );
		this.buttonExit.TabIndex = 4;
		this.buttonExit.Text = StringResources.Get( -1179149755 );
		this.buttonExit.Click += new EventHandler( this.OnExitClick );
		//
		// buttonAttach
		//
		this.buttonAttach.Font = new Font( StringResources.Get( -1179148930 ), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.buttonAttach.SetStyle( ButtonStyle.Flat );
		this.buttonAttach.SetBorderColor( Color.FromArgb( 50, 50, 50 ) );
		this.buttonAttach.SetHighlightColor( Color.FromArgb( 50, 50, 50 ) );
		this.buttonAttach.SetShadowColor( Color.FromArgb( 50, 50, 50 ) );
		this.buttonAttach.Location = new Point( -24, -17 );
		this.buttonAttach.Name = StringResources.Get( -1179149711 );
		this.buttonAttach.SetGradientTop( Color.FromArgb( 50, 50, 50 ) );
		this.buttonAttach.SetGradientBottom( Color.FromArgb( 50, 50, 50 ) );
		this.buttonAttach.SetTextShadowColor( Color.FromArgb( 50, 50, 50 ) );
		this.buttonAttach.SetHoverBorderColor( Color.FromArgb( 50, 50, 50 ) );
		this.buttonAttach.SetHoverTop( Color.FromArgb( 50, 50, 50 ) );
		this.buttonAttach.SetHoverBottom( Color.FromArgb( 50, 50, 50 ) );
		this.buttonAttach.Size = new Size( 29, 23 );
		this.buttonAttach.SetAppearance( ButtonAppearance.Gradient );
		this.buttonAttach.TabIndex = 10000;
		this.buttonAttach.TabStop = false;
		this.buttonAttach.Text = StringResources.Get( -1179149713 );
		this.buttonAttach.Click += new EventHandler( this.OnAttachClick );
		//
		// ScanForm
		//
		this.AutoScaleDimensions = new SizeF( 6F, 13F );
		this.AutoScaleMode = AutoScaleMode.Font;
		this.BackColor = Color.FromArgb( 50, 50, 50 );
		this.BackgroundImage = ResourceLoader.GetBackground();
		this.BackgroundImageLayout = ImageLayout.None;
		this.ClientSize = new Size( 483, 215 );
		this.Controls.Add( this.checkBoxVerbose );
		this.Controls.Add( this.progressBar );
		this.Controls.Add( this.buttonBrowse );
		this.Controls.Add( this.textBoxExternalApp );
		this.Controls.Add( this.checkBoxExternalApp );
		this.Controls.Add( this.checkBoxHighVoltage );
		this.Controls.Add( this.labelTrack );
		this.Controls.Add( this.labelBestLap );
		this.Controls.Add( this.labelSession );
		this.Controls.Add( this.buttonCleanLogs );
		this.Controls.Add( this.buttonAbout );
		this.Controls.Add( this.checkBoxFullProc );
		this.Controls.Add( this.labelDataPath );
		this.Controls.Add( this.labelDriver );
		this.Controls.Add( this.labelLogFile );
		this.Controls.Add( this.comboBoxDriver );
		this.Controls.Add( this.labelProcessStatus );
		this.Controls.Add( this.labelPluginStatus );
		this.Controls.Add( this.buttonStart );
		this.Controls.Add( this.buttonExit );
		this.Controls.Add( this.buttonAttach );
		this.DoubleBuffered = true;
		this.FormBorderStyle = FormBorderStyle.FixedSingle;
		this.Icon = ( (Icon)( resources.GetObject( StringResources.Get( -1179149670 ) ) ) );
		this.MaximizeBox = false;
		this.Name = StringResources.Get( -1179149685 );
		this.SizeGripStyle = SizeGripStyle.Hide;
		this.StartPosition = FormStartPosition.CenterScreen;
		this.Text = StringResources.Get( -1179149639 );
		this.FormClosing += new FormClosingEventHandler( this.OnFormClosing );
		this.Load += new EventHandler( this.OnFormLoad );
		( (ISupportInitialize)( this.fileSystemWatcher ) ).EndInit();
		this.ResumeLayout( false );
		this.PerformLayout();
	}

	internal static string GetVersionString() {
		Version v = new Version( Application.ProductVersion );
		if ( v.Revision > 0 )
			return v.ToString();
		else if ( v.Build > 0 )
			return string.Format( StringResources.Get( -1179149641 ), v.Major, v.Minor, v.Build );

		return string.Format( StringResources.Get( -1179149607 ), v.Major, v.Minor );
	}

	/// <summary>
	/// Returns 15 characters of seedText, either as it stands or reversed, from a start offset of 0
	/// to 6. The loop reverses by prepending each character, so "abc" becomes "cba".
	/// </summary>
	internal string BuildKeyFragment() {
		if ( GetRandomNumber( 1, 2 ) == 2 ) {
			string s = String.Empty;
			for ( int x = 0; x < seedText.Length; x++ ) {
				s = seedText.Substring( x, 1 ) + s;
			}
			return s.Substring( GetRandomNumber( 0, 7 ), 15 );
		}

		return seedText.Substring( GetRandomNumber( 0, 7 ), 15 );
	}

	/// <summary>
	/// Startup order matters here. rootPath must be known before dataPath and the helper lookups,
	/// settings are applied before isLoading is cleared, and the driver list must be loaded before
	/// any unattended selection or the first OpenLog.
	/// </summary>
	private void OnFormLoad( object sender, EventArgs e ) {
		this.Text = windowTitle;
		this.logger.Initialize();

		// get the current location
		this.rootPath = Path.GetDirectoryName( Application.ExecutablePath ) + Path.DirectorySeparatorChar;

		// Falling back to the parent folder lets the tool run from a subfolder of the game folder.
		if ( !File.Exists( this.rootPath + this.gameName + StringResources.Get( -1179150579 ) ) ) {
			this.rootPath = Path.GetDirectoryName( Path.GetDirectoryName( Application.ExecutablePath ) ) + Path.DirectorySeparatorChar;
		}

		// If neither folder holds the game executable, the tool cannot work, so it shows an error
		// and exits.
		if ( !File.Exists( this.rootPath + this.gameName + StringResources.Get( -1179150579 ) ) ) {
			MessageBox.Show( StringResources.Get( -1179150536 ), windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
			Application.Exit();
			return;
		}

		// Needs rootPath from above, because ReadPathSetting resolves relative settings against
		// it.
		dataPath = GetUserDataPath();

		// CheckPluginInstalled shows its own message, so a missing plugin only needs to end the
		// application here.
		if ( this.requirePlugin && !CheckPluginInstalled( false ) ) {
			Application.Exit();
			return;
		}

		// Assigning Checked raises OnVerboseCheckedChanged when the value changes. That handler
		// saves the value and updates verboseMode, so a value forced from the command line is
		// stored in the settings too.
		checkBoxVerbose.Checked = rF_Scan.Properties.Settings.Default.VerboseScan;
		if ( verboseMode )
			checkBoxVerbose.Checked = true;

		this.highVoltagePath = FindHighVoltagePath();
		// The high-voltage option can only be ticked when the helper program was found.
		checkBoxHighVoltage.Enabled = this.highVoltagePath.Length > 0;

		//-------------------------------------------------------------------
		// Handle external app options

		checkBoxExternalApp.Checked = rF_Scan.Properties.Settings.Default.RunExternalApp;
		// Saved settings come first; a command-line path then replaces them and ticks the box only
		// if that file exists.
		textBoxExternalApp.Text = rF_Scan.Properties.Settings.Default.PathExternalApp;

		if ( externalAppPath.Length > 0 ) {
			textBoxExternalApp.Text = externalAppPath;
			checkBoxExternalApp.Checked = ExternalAppExists();
		}

		// The checkbox is usable only for a non-blank path to a file that exists.
		checkBoxExternalApp.Enabled = ( textBoxExternalApp.Text.Trim().Length > 0 ? ExternalAppExists() : false );

		//-------------------------------------------------------------------

		this.isLoading = false;

		// An unknown executable hash only warns, logs the hash and turns the status label red;
		// loading continues.
		if ( !IsKnownExecutable( this.rootPath + this.gameName + StringResources.Get( -1179150579 ) ) ) {
			MessageBox.Show( StringResources.Get( -1179150443 ), windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
			logger.Add( Logger.LogLevel.Startup, StringResources.Get( -1179150382 ) + GetFileHash( this.rootPath + this.gameName + StringResources.Get( -1179150579 ) ) + StringResources.Get( -1179150398 ) );
			labelPluginStatus.Text = StringResources.Get( -1179150368 );
			labelPluginStatus.ForeColor = Color.Red;
		} else {
			logger.Add( Logger.LogLevel.Startup, StringResources.Get( -1179150791 ) + GetFileHash( this.rootPath + this.gameName + StringResources.Get( -1179150579 ) ) );
			labelPluginStatus.Text = StringResources.Get( -1179150804 );
			labelPluginStatus.ForeColor = Color.Lime;
		}

		labelDataPath.Text = StringResources.Get( -1179150753 ) + dataPath;

		// Selecting the saved driver raises OnDriverSelectedIndexChanged, which enables Start.
		// Because the driver equals the stored LastDriver, that handler neither saves it nor opens
		// a log.
		LoadDrivers();

		if ( unattendedMode ) {
			if ( driverArgument != string.Empty ) {
				// The driver named on the command line is matched without regard to case; the
				// first match is selected.
				foreach ( string driver in comboBoxDriver.Items ) {
					if ( driver.ToLowerInvariant() == driverArgument.ToLowerInvariant() ) {
						comboBoxDriver.Text = driver;
						break;
					}
				}
			}

			// Index 0 is the placeholder entry added by LoadDrivers, so here it means no usable
			// driver was found, and an unattended run ends.
			if ( comboBoxDriver.SelectedIndex == 0 ) {
				logger.Add( Logger.LogLevel.Startup, StringResources.Get( -1179150784 ) + driverArgument + StringResources.Get( -1179150741 ) );
				MessageBox.Show( StringResources.Get( -1179150691 ), windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
				Application.Exit();
				Close();
				return;
			}
		}

		// The button text changes depending on whether a real driver is selected.
		buttonStart.Text = comboBoxDriver.SelectedIndex == 0 ? StringResources.Get( -1179150620 ) : StringResources.Get( -1179150601 ) + this.gameName;
		OpenLog();

		// Like the verbose box, assigning Checked saves the value, so a forced full-proc option is
		// stored too.
		checkBoxFullProc.Checked = rF_Scan.Properties.Settings.Default.UseFullproc;
		if ( forceFullProc )
			checkBoxFullProc.Checked = true;

		// The saved high-voltage choice is applied only when the checkbox is usable.
		if ( checkBoxHighVoltage.Enabled ) {
			checkBoxHighVoltage.Checked = rF_Scan.Properties.Settings.Default.rFHighVoltage;
			if ( forceHighVoltage )
				checkBoxHighVoltage.Checked = true;
		}

		// Check for an already running game process
		this.gameProcessId = FindProcessId( this.gameName, 0 );
		// A game that is already running at startup was not started by this tool. The user is
		// told, and an unattended run exits.
		if ( this.gameProcessId != 0 ) {
			MessageBox.Show( this.gameName + StringResources.Get( -1179151096 ) + this.gameName + StringResources.Get( -1179151069 ), windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
			labelProcessStatus.Text = StringResources.Get( -1179151034 ) + this.gameProcessId;
			labelProcessStatus.ForeColor = Color.Red;
			if ( unattendedMode ) {
				logger.Add( Logger.LogLevel.Startup, StringResources.Get( -1179151000 ) );
				this.gameProcessId = -1;
				Application.Exit();
				Close();
				return;
			}
		} else {
			labelProcessStatus.Text = StringResources.Get( -1179150916 );
			labelProcessStatus.ForeColor = Color.Yellow;
		}

		// -1 means no game started by this tool; FindProcessId never matches it, so any running
		// game counts as foreign until Start or Attach sets a real id.
		this.gameProcessId = -1;

		// An unattended run stops when a given external app path does not exist, instead of
		// running without it.
		if ( unattendedMode && externalAppPath.Length > 0 && !File.Exists( externalAppPath ) ) {
			logger.Add( Logger.LogLevel.Startup, StringResources.Get( -1179150887 ) + externalAppPath + StringResources.Get( -1179150871 ) );
			Application.Exit();
			Close();
			return;
		}

		// From here on the 500 ms timer keeps the process label and processAttached up to date.
		processTimer.Start();

		if ( unattendedMode ) {
			// Unattended mode starts the game through the same path a user click takes.
			buttonStart.PerformClick();
		}
	}

	/// <summary>
	/// Runs for every close, including a close raised while RunScan's loop is pumping messages.
	/// Clearing isScanning is what ends that loop.
	/// </summary>
	private void OnFormClosing( object sender, FormClosingEventArgs e ) {
		if ( this.isLoading ) {
			return;
		}

		// Check that the game is not running before exiting the app
		if ( FindProcessId( this.gameName, this.gameProcessId ) != 0 ) {
			// Only a running game that this tool started or attached to triggers the prompt.
			if ( MessageBox.Show( this.gameName + StringResources.Get( -1179151340 ) + this.gameName + StringResources.Get( -1179151315 ), windowTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question ) == DialogResult.OK ) {
				// KillProcess ends the first process with the game's name, not necessarily the
				// tracked id.
				KillProcess( this.gameName );
				// Polls every 100 ms and gives up after 51 waits, about 5.1 seconds.
				int c = 0;
				while ( FindProcessId( this.gameName, this.gameProcessId ) != 0 ) {
					if ( c > 50 ) {
						break;
					}

					System.Threading.Thread.Sleep( 100 );
					c++;
				}
				// If the game survived the kill, answering No cancels the close and Yes lets it
				// proceed.
				if ( FindProcessId( this.gameName, this.gameProcessId ) != 0 ) {
					if ( MessageBox.Show( StringResources.Get( -1179151208 ) + this.gameName + StringResources.Get( -1179151218 ) + this.gameName + StringResources.Get( -1179151612 ), windowTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Hand ) ==
										DialogResult.No ) {
						e.Cancel = true;
					}
				}

				// Stops RunScan's loop whether or not the close goes ahead.
				this.isScanning = false;
				return;
			}

			// Cancel on the kill prompt keeps the form open and the scan going.
			e.Cancel = true;
			return;
		}

		this.isScanning = false;
	}

	/// <summary>
	/// Attaches to the first running game process and runs the scan at once on the UI thread. Any
	/// exception from RunScan or StopHighVoltageApp is swallowed so the form stays open.
	/// </summary>
	private void OnAttachClick( object sender, EventArgs e ) {
		this.gameProcessId = FindProcessId( this.gameName, 0 );
		if ( this.gameProcessId > 0 ) {
			logger.Add( Logger.LogLevel.Startup, string.Format( StringResources.Get( -1179151566 ), this.gameProcessId, GetProcessPath( this.gameProcessId ) ) );
			this.isScanning = true;
			try {
				RunScan();
				StopHighVoltageApp();
			}
			catch {
			}
		}
	}

	/// <summary>
	/// Close raises OnFormClosing, which can ask about a running game or cancel the close.
	/// </summary>
	private void OnExitClick( object sender, EventArgs e ) {
		Close();
		Application.Exit();
	}

	/// <summary>
	/// Refuses to launch while any process with the game's name is running, whether it is tracked
	/// or not.
	/// </summary>
	private void OnStartClick( object sender, EventArgs e ) {
		this.isScanning = false;

		if ( this.gameProcessId != 0 && FindProcessId( this.gameName, this.gameProcessId ) != 0 ) {
			MessageBox.Show( this.gameName + StringResources.Get( -1179151096 ) + this.gameName + StringResources.Get( -1179151069 ), windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
			return;
		}

		if ( FindProcessId( this.gameName, 0 ) != 0 ) {
			MessageBox.Show( this.gameName + StringResources.Get( -1179151096 ) + this.gameName + StringResources.Get( -1179151069 ), windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
			return;
		}

		// Controls stay disabled during the launch. On success OnStartTimerTick enables them
		// again; on failure the end of this method does.
		SetControlsEnabled( false );
		this.gameProcessId = StartGame();
		if ( this.gameProcessId > 0 ) {
			this.isScanning = true;
			// The two-second startTimer gives the new game time before RunScan starts checking its
			// path and the session.
			startTimer.Start();
			return;
		}

		SetControlsEnabled( true );
	}

	/// <summary>
	/// Only asks the user when the helper exists, its box is ticked and a process with its name is
	/// running. A Yes ends the first such process.
	/// </summary>
	private void StopHighVoltageApp() {
		if ( this.highVoltagePath.Length > 0
				&& checkBoxHighVoltage.Checked
				&& FindProcessId( Path.GetFileNameWithoutExtension( this.highVoltagePath ), 0 ) != 0
				&& MessageBox.Show( StringResources.Get( -1179151546 ), windowTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes ) {
			Process[] processes = Process.GetProcessesByName( Path.GetFileNameWithoutExtension( this.highVoltagePath ).ToLowerInvariant() );
			if ( processes.Length > 0 ) {
				KillProcess( Path.GetFileNameWithoutExtension( this.highVoltagePath ) );
			}
		}
	}

	/// <summary>
	/// Disabling covers the buttons, driver list, option boxes and external app text box. The
	/// high-voltage and external app checkboxes are only switched back on here, and only when their
	/// path is non-empty, so they never become usable without one.
	/// </summary>
	private void SetControlsEnabled( bool enabled ) {
		buttonStart.Enabled = enabled;
		buttonAttach.Enabled = enabled;
		buttonCleanLogs.Enabled = enabled;
		buttonAbout.Enabled = enabled;
		buttonExit.Enabled = enabled;
		buttonBrowse.Enabled = enabled;
		comboBoxDriver.Enabled = enabled;
		checkBoxFullProc.Enabled = enabled;
		checkBoxVerbose.Enabled = enabled;

		if ( this.highVoltagePath != string.Empty ) {
			if ( enabled ) {
				checkBoxHighVoltage.Enabled = enabled;
			}
		}

		if ( textBoxExternalApp.Text != string.Empty ) {
			if ( enabled ) {
				checkBoxExternalApp.Enabled = enabled;
			}
		}

		textBoxExternalApp.Enabled = enabled;
	}

	/// <summary>
	/// Looks up the tracked id when there is one, otherwise any game process. Lime means the
	/// tracked game is alive, red means a game process runs that is not the tracked one, and yellow
	/// means no game process.
	/// </summary>
	private void OnProcessTimerTick( object sender, EventArgs e ) {
		int processId = FindProcessId( this.gameName, this.gameProcessId > 0 ? this.gameProcessId : 0 );
		labelProcessStatus.Text = StringResources.Get( -1179151034 ) + ( processId != 0 ? processId.ToString() : StringResources.Get( -1179151436 ) );
		if ( processId != 0 ) {
			if ( processId == this.gameProcessId ) {
				this.processAttached = true;
				labelProcessStatus.ForeColor = Color.Lime;
				return;
			}

			this.processAttached = false;
			labelProcessStatus.ForeColor = Color.Red;
			return;
		}

		this.processAttached = false;
		labelProcessStatus.ForeColor = Color.Yellow;
	}

	/// <summary>
	/// Index 0 is the placeholder entry, so Start and log cleaning are disabled until a real driver
	/// is chosen.
	/// </summary>
	private void OnDriverSelectedIndexChanged( object sender, EventArgs e ) {
		if ( comboBoxDriver.SelectedIndex > 0 ) {
			buttonStart.Enabled = true;
			buttonCleanLogs.Enabled = true;
			buttonStart.Text = StringResources.Get( -1179150601 ) + this.gameName;

			// store the last selected driver if changed
			if ( rF_Scan.Properties.Settings.Default.LastDriver != comboBoxDriver.Text ) {
				rF_Scan.Properties.Settings.Default.LastDriver = comboBoxDriver.Text;
				rF_Scan.Properties.Settings.Default.Save();
				OpenLog();
			}
		}
		else {
			buttonStart.Enabled = false;
			buttonCleanLogs.Enabled = false;
			buttonStart.Text = StringResources.Get( -1179150620 );
		}
	}

	/// <summary>
	/// Stops first, so the timer fires only once per start. The scan runs only when isScanning is
	/// still set and the tracked id is still a live process.
	/// </summary>
	private void OnStartTimerTick( object sender, EventArgs e ) {
		startTimer.Stop();
		if ( this.isScanning && FindProcessId( this.gameName, this.gameProcessId ) == this.gameProcessId && this.gameProcessId > 0 ) {
			try {
				RunScan();
				StopHighVoltageApp();
			}
			catch {
			}
		}
		// Gives back the controls that Start disabled, also when the game is gone or RunScan
		// returns before its own scan.
		SetControlsEnabled( true );
	}

	/// <summary>
	/// Paths are relative to dataPath with subfolders included. A change to "Driver1\Driver1" plus
	/// the driver-file extension counts, because the folder part equals the file name without its
	/// extension. A bare file name has an empty folder part and is ignored.
	/// </summary>
	private void OnWatcherChanged( object sender, FileSystemEventArgs e ) {
		if ( Path.GetDirectoryName( e.Name ).ToLowerInvariant() == Path.GetFileNameWithoutExtension( e.Name ).ToLowerInvariant() ) {  // potential driver folder name
			bool isNewSelection = comboBoxDriver.Text.ToLowerInvariant() != Path.GetFileNameWithoutExtension( e.Name ).ToLowerInvariant();
			if ( isNewSelection ) {  // if not - change driver to match new file
				// Setting Text selects the matching driver in the list, which raises
				// OnDriverSelectedIndexChanged.
				comboBoxDriver.Text = Path.GetFileNameWithoutExtension( e.Name );
			}

			string driverFile = GetDriverFile();
			if ( driverFile == string.Empty ) {
				return;
			}

			string track = ReadTrackName( driverFile );
			// The && binds tighter than the ||, so a new log opens on any driver change, or on a
			// non-empty track that differs from the current one.
			if ( isNewSelection || track != string.Empty && track != this.trackName ) {
				this.trackName = track;
				OpenLog( true );
			}
		}
	}

	/// <summary>
	/// A new Random is made per call. Next excludes the upper bound, so GetRandomNumber(20, 40)
	/// gives 20 to 39.
	/// </summary>
	private int GetRandomNumber( int minimum, int maximum ) {
		Random random = new Random();
		return random.Next( minimum, maximum );
	}

	/// <summary>
	/// Watches the running game: session and lap data, process and memory scans
	/// </summary>
	internal void RunScan() {
		// Runs synchronously on the UI thread until the game exits or a read fails. The loop
		// interleaves session polling every 0.5 s with periodic process and memory scans.
		SessionSnapshot snapshot = new SessionSnapshot();
		LapInfo lap = new LapInfo();

		labelTrack.Text = StringResources.Get( -1179149152 );
		labelTrack.Update();
		labelSession.Text = StringResources.Get( -1179149197 );
		labelSession.Update();
		labelBestLap.Text = StringResources.Get( -1179149174 );
		labelBestLap.Update();

		// Refuses to scan without a real driver selection, which OpenLog also needs to name the
		// file.
		if ( comboBoxDriver.Text.StartsWith( StringResources.Get( -1179151450 ) ) || comboBoxDriver.Text.Trim() == string.Empty || comboBoxDriver.SelectedIndex < 1 ) {
			MessageBox.Show( StringResources.Get( -1179151394 ), windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
			return;
		}

		if ( this.requirePlugin && !CheckPluginInstalled( true ) )
			return;

		// With gameProcessId 0 the whole scan is skipped. Otherwise the process must run the game
		// executable from rootPath, compared without regard to case.
		if ( this.gameProcessId != 0 ) {
			string gamePath = GetProcessPath( this.gameProcessId );
			// An empty path means the id has no readable main module, for example because the
			// process has exited.
			if ( gamePath == string.Empty ) {
				logger.Add( Logger.LogLevel.Error, StringResources.Get( -1179151376 ) + this.gameName + StringResources.Get( -1179151379 ) );
				MessageBox.Show( StringResources.Get( -1179151850 ) + this.gameName + StringResources.Get( -1179151818 ) + this.gameName + StringResources.Get( -1179151840 ), windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
				return;
			}

			if ( ( Path.GetDirectoryName( gamePath ) + Path.DirectorySeparatorChar ).ToLowerInvariant() != this.rootPath.ToLowerInvariant() ) {
				logger.Add( Logger.LogLevel.Error, StringResources.Get( -1179151800 ) + this.gameName + StringResources.Get( -1179151801 ) + this.rootPath );
				MessageBox.Show( StringResources.Get( -1179151735 ) + this.gameName + StringResources.Get( -1179151689 ) + this.rootPath + StringResources.Get( -1179151665 ) + this.gameName + StringResources.Get( -1179151636 ), windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
				return;
			}

			if ( Path.GetFileName( gamePath ).ToLowerInvariant() != ( this.gameName + StringResources.Get( -1179150579 ) ).ToLowerInvariant() ) {
				logger.Add( Logger.LogLevel.Error, StringResources.Get( -1179152107 ) + this.gameName + StringResources.Get( -1179152077 ) + gamePath );
				MessageBox.Show( StringResources.Get( -1179152084 ) + this.gameProcessId + StringResources.Get( -1179152046 ) + this.gameName + StringResources.Get( -1179152003 ) + this.gameName + StringResources.Get( -1179151969 ), windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
				return;
			}

			labelProcessStatus.Text = StringResources.Get( -1179151034 ) + this.gameProcessId;
			// Controls stay disabled for the whole loop, so options such as verbose mode cannot
			// change during a scan.
			SetControlsEnabled( false );

			string output = string.Empty;
			// First scan interval: 20 to 39 seconds.
			int scanInterval = GetRandomNumber( 20, 40 );
			int sleepTime = 250;

			if ( this.requirePlugin ) {
				this.sessionType = SessionType.Undefined;
				if ( !this.sessionClient.IsConnected() ) {
					this.sessionClient.Connect();
				}
				// Waits one second after connecting before the first session read.
				System.Threading.Thread.Sleep( 1000 );
			}

			bool sessionChanged = false;
			string driverFile = GetDriverFile();
			if ( driverFile != string.Empty ) {
				// Starts a log named after the track stored in the driver file, before any session
				// data arrives.
				this.trackName = ReadTrackName( driverFile );
				OpenLog( true );

				// Watch the driver folders for changes
				this.fileSystemWatcher.Filter = StringResources.Get( -1179149310 );
				// From here on, changes to driver files under dataPath reach OnWatcherChanged
				// while the loop pumps messages.
				this.fileSystemWatcher.Path = dataPath;
				this.fileSystemWatcher.IncludeSubdirectories = true;
				this.fileSystemWatcher.EnableRaisingEvents = true;
			}

			this.processWatcher.Reset();
			int scanCount = 0;
			// Both timestamps start 10000 s in the past, so the first loop pass polls the session
			// and runs a scan at once.
			DateTime lastScan = DateTime.Now.AddSeconds( -10000d );
			DateTime lastSessionPoll = DateTime.Now.AddSeconds( -10000d );
			this.isScanning = true;

			string plugins = GetPluginList();
			if ( plugins != string.Empty ) {
				logger.Add( Logger.LogLevel.Plugins, plugins );
			}

			snapshot = new SessionSnapshot();
			if ( this.requirePlugin ) {
				logger.Add( Logger.LogLevel.SessionInfo, StringResources.Get( -1179151989 ) + ( this.sessionClient.IsConnected() ? StringResources.Get( -1179151968 ) : StringResources.Get( -1179151948 ) ) );
				if ( this.sessionClient.HasSession() ) {
					snapshot = this.sessionClient.ReadSession();
					// The first snapshot sets the session type and marks the change, so the
					// OpenLog call below starts a new file for it.
					if ( snapshot.Type != this.sessionType ) {
						this.sessionType = snapshot.Type;
						sessionChanged = true;
						logger.Add( Logger.LogLevel.SessionInfo, string.Format( StringResources.Get( -1179151909 ), this.sessionType.ToString() ) );
					}
					// A track reported by the session overrides the one from the driver file and
					// starts a new log.
					if ( snapshot.Track != this.trackName ) {
						this.trackName = snapshot.Track;
						OpenLog( true );
					}
					labelTrack.Text = StringResources.Get( -1179151922 ) + snapshot.Track;
					labelTrack.Update();
				} else {
					logger.Add( Logger.LogLevel.Error, this.sessionClient.LastError != string.Empty ? this.sessionClient.LastError : StringResources.Get( -1179151876 ) );
				}
			}

			// The driver name is passed on before the loop, presumably for sessionClient's lap
			// reports; only the trimmed combo text is sent.
			this.sessionClient.SetDriverName( comboBoxDriver.Text.Trim() );

			// The loop runs only when a log file is open; without one the scan ends straight away.
			if ( OpenLog( sessionChanged ) != string.Empty ) {
				while ( this.isScanning ) {
					// When no attachment is known, the loop ends once the tracked id no longer
					// exists. While processAttached is true this check is skipped.
					if ( !this.processAttached && FindProcessId( this.gameName, this.gameProcessId ) == 0 ) {
						this.isScanning = false;
						break;
					}

					// minor progress indicator
					progressBar.Value = this.random.Next( 100 );

					snapshot = new SessionSnapshot();
					// Session data is polled at most every 0.5 s, while the loop itself sleeps 250
					// ms per pass.
					if ( this.requirePlugin && lastSessionPoll.AddSeconds( 0.5 ) < DateTime.Now ) {
						lastSessionPoll = DateTime.Now;
						if ( this.sessionClient.HasSession() ) {
							snapshot = this.sessionClient.ReadSession();
							if ( snapshot.Type != this.sessionType ) {
								// Leaving a Race session clears the overall best lap. Entering
								// Qualify clears it too, after the new type has been stored.
								if ( this.sessionType == SessionType.Race ) {
									this.bestLap = 0d;
								}
								logger.Add( Logger.LogLevel.SessionInfo, string.Format( StringResources.Get( -1179152368 ), this.sessionType.ToString(), snapshot.Type.ToString() ) );
								this.sessionType = snapshot.Type;
								// Every change of session type resets the session best and the
								// best-lap label to zero.
								this.sessionBestLap = 0d;
								if ( this.sessionType == SessionType.Qualify ) {
									this.bestLap = 0d;
								}
								labelSession.Text = StringResources.Get( -1179152335 ) + ( snapshot.Type != SessionType.Undefined ? snapshot.Type.ToString() : StringResources.Get( -1179152351 ) );
								labelSession.Update();
								labelBestLap.Text = StringResources.Get( -1179152293 ) + FormatLapTime( 0d );
								labelBestLap.Update();
								if ( snapshot.Track != this.trackName ) {
									this.trackName = snapshot.Track;
									OpenLog( true );
								}
							}
							labelTrack.Text = StringResources.Get( -1179151922 ) + snapshot.Track;
							labelTrack.Update();
						}

						if ( this.sessionClient.HasLap() ) {
							lap = this.sessionClient.ReadLap();
							// Laps without a positive time are ignored. A lap becomes the session
							// best when it is faster or when no best exists yet.
							if ( lap.LapTime > 0f ) {
								if ( this.sessionBestLap > lap.LapTime || this.sessionBestLap <= 0d ) {
									this.sessionBestLap = lap.LapTime;
									logger.Add( Logger.LogLevel.SessionInfo, string.Format( StringResources.Get( -1179152305 ), this.sessionType.ToString(), FormatLapTime( this.sessionBestLap ), lap.Driver, lap.LapNumber, lap.Vehicle, lap.Status.ToString() ) );
									// An overall improvement opens a new log whose name includes
									// the lap time.
									if ( this.bestLap <= 0d || this.bestLap > this.sessionBestLap ) {
										this.bestLap = this.sessionBestLap;
										OpenLog( true, this.bestLap );
									}
									labelBestLap.Text = StringResources.Get( -1179152293 ) + FormatLapTime( this.sessionBestLap );
									labelBestLap.Update();
								}
							}
						}
					}

					// With scanInterval 25, a scan runs once more than 25 s have passed since
					// lastScan. A new interval is drawn right away, and verbose mode replaces it
					// with 2.
					if ( lastScan.AddSeconds( scanInterval ) < DateTime.Now ) {
						scanInterval = GetRandomNumber( 20, 40 );
						int processScanEvery = 10;
						if ( verboseMode ) {
							scanInterval = 2;
							processScanEvery = 30;
						}
						scanCount++;
						lastScan = DateTime.Now;
						bool processReportChanged = false;

						// scanCount rises before this test. With processScanEvery 10, process
						// scans run on scans 1, 11, 21 and so on; in verbose mode on scans 1, 31,
						// 61.
						if ( scanCount % processScanEvery == 1 ) {
							int refreshResult = this.processWatcher.Refresh();
							// Refresh result 1 means success. A result of 0 also ends the loop
							// after this pass; any other value is only logged.
							if ( refreshResult != 1 ) {
								logger.Add( Logger.LogLevel.Error, this.processWatcher.GetStatus() );
								if ( refreshResult == 0 ) {
									this.isScanning = false;
								}
							}
							output = this.processWatcher.GetReport();
							// The report is logged, and processReportChanged is passed to
							// BuildOutput, only when it differs from a fixed text.
							if ( output != StringResources.Get( -1179152236 ) ) {
								processReportChanged = true;
								logger.Add( Logger.LogLevel.ProcessScan, output );
							}
							// Process records are also polled on this pass, so names seen for the
							// game are logged together with the process scan.
							PollProcessState();
						}

						// A failed read logs addressTable.Status and ends the loop, but
						// BuildOutput still runs for this pass.
						if ( !this.addressTable.ReadValues() ) {
							logger.Add( Logger.LogLevel.Error, StringResources.Get( -1179152244 ) + this.addressTable.Status );
							this.isScanning = false;
						}
						output = this.addressTable.BuildOutput( processReportChanged );
						if ( output != string.Empty ) {
							logger.Add( Logger.LogLevel.MemScan, output );
						}
					}

					// DoEvents lets timer ticks, watcher events, clicks and FormClosing run inside
					// the loop. They may change isScanning, processAttached, trackName or the open
					// log between passes.
					Application.DoEvents();
					if ( this.isScanning ) {
						System.Threading.Thread.Sleep( sleepTime );
					}
				}
			}

			progressBar.Value = 0;
			// If the game is still running when the loop ends, its id is logged as an error and
			// the watcher keeps raising events; otherwise the watcher is turned off.
			if ( FindProcessId( this.gameName, 0 ) != 0 ) {
				logger.Add( Logger.LogLevel.Error, StringResources.Get( -1179152244 ) + this.gameName + StringResources.Get( -1179152198 ) + FindProcessId( this.gameName, 0 ) );
			} else {
				this.fileSystemWatcher.EnableRaisingEvents = false;
			}
			logger.Close();
		}

		// Reached after a scan, or when gameProcessId is 0. The early returns above skip this, and
		// OnStartTimerTick enables the controls again itself.
		SetControlsEnabled( true );
	}

	/// <summary>
	/// Reports back if the game executable matches one of the known versions
	/// </summary>
	private bool IsKnownExecutable( string path ) {
		// The executable counts as known only when its hash string equals one of these five stored
		// values exactly.
		string[] knownHashes = {
			StringResources.Get( -1179152167 ),
			StringResources.Get( -1179152145 ),
			StringResources.Get( -1179152587 ),
			StringResources.Get( -1179152517 ),
			StringResources.Get( -1179152511 ) };

		string actual = GetFileHash( path );
		foreach ( string known in knownHashes ) {
			if ( known == actual ) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns the MD5 of the file's contents as uppercase hex pairs joined by hyphens, which is 47
	/// characters for the 16 hash bytes; a missing file gives an empty string.
	/// </summary>
	private string GetFileHash( string path ) {
		if ( !File.Exists( path ) ) {
			return string.Empty;
		}

		FileStream stream = File.OpenRead( path );
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] hash = md5.ComputeHash( stream );
		stream.Close();
		return BitConverter.ToString( hash );
	}

	/// <summary>
	/// Returns the id of the first running game process after launch, or 0 when the plugin check
	/// fails, the user stops after a helper failed to start, the executable is missing, or an
	/// exception occurs.
	/// </summary>
	private int StartGame() {
		int processId = 0;
		string gamePath = Path.Combine( this.rootPath, this.gameName + StringResources.Get( -1179150579 ) );
		string scriptPath = string.Empty;
		string script = StringResources.Get( -1179152425 );

		if ( this.requirePlugin && !CheckPluginInstalled( true ) ) {
			return 0;
		}

		if ( File.Exists( gamePath ) ) {
			try {
				// The external app starts before the game and gets 5 s after it appears. If it
				// fails, answering No cancels the whole launch.
				if ( textBoxExternalApp.Text != string.Empty
						&& checkBoxExternalApp.Checked
						&& File.Exists( textBoxExternalApp.Text )
						&& !StartExternalProcess( textBoxExternalApp.Text, 5 )
						&& MessageBox.Show( StringResources.Get( -1179152390 ), windowTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.No ) {
					return 0;
				}

				// The high-voltage helper follows the same rule, after the external app.
				if ( this.highVoltagePath != string.Empty
						&& checkBoxHighVoltage.Checked
						&& File.Exists( this.highVoltagePath )
						&& !StartExternalProcess( this.highVoltagePath, 5 )
						&& MessageBox.Show( StringResources.Get( -1179152390 ), windowTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.No ) {
					return 0;
				}

				// create the start script
				script = script + StringResources.Get( -1179152414 ) + this.gameName + StringResources.Get( -1179152880 );
				script = script + StringResources.Get( -1179152887 ) + Path.GetDirectoryName( gamePath ) + StringResources.Get( -1179152880 );
				script += StringResources.Get( -1179152892 );
				script = script + StringResources.Get( -1179152834 ) + this.gameName + StringResources.Get( -1179152855 );

				// The script carries the selected driver, the full-proc option and any extra or
				// secondary command-line arguments.
				if ( comboBoxDriver.Text.Trim() != string.Empty ) {
					script = script + StringResources.Get( -1179152858 ) + comboBoxDriver.Text.Trim() + StringResources.Get( -1179152880 );
				}

				if ( checkBoxFullProc.Checked ) {
					script += StringResources.Get( -1179152809 );
				}

				if ( extraArgument != string.Empty ) {
					script = script + StringResources.Get( -1179152776 ) + extraArgument + StringResources.Get( -1179152792 );
				}

				if ( secondaryArgument != string.Empty ) {
					script = script + StringResources.Get( -1179152800 ) + secondaryArgument + StringResources.Get( -1179152880 );
				}

				script += StringResources.Get( -1179152750 );

				// The script gets an extra extension on top of the temp file name; both files are
				// deleted once the game has started.
				scriptPath = Path.GetTempFileName() + StringResources.Get( -1179152757 );
				File.WriteAllText( scriptPath, script );

				// The log records the script path and every option that went into it.
				logger.Add( Logger.LogLevel.Startup, string.Format( StringResources.Get( -1179152762 ), scriptPath, checkBoxFullProc.Checked ? StringResources.Get( -1179150247 ) : StringResources.Get( -1179150304 ), comboBoxDriver.Text.Trim(), extraArgument, secondaryArgument ) );

				// Start has already checked that no game is running, so StartProcess launches the
				// script and waits for a process with the game's name.
				this.processAttached = StartProcess( scriptPath, 5, this.gameName );

				try {
					File.Delete( scriptPath );
					File.Delete( scriptPath.Substring( 0, scriptPath.Length - StringResources.Get( -1179152757 ).Length ) );
				}
				catch {
				}

				// Takes the first game process found; it is 0 if the game did not appear.
				processId = FindProcessId( this.gameName, 0 );
			}
			catch ( Exception ex ) {
				logger.Add( Logger.LogLevel.Error, StringResources.Get( -1179152691 ) + ex.Message );
				MessageBox.Show( StringResources.Get( -1179153125 ) + ex.Message, windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
			}
		} else {
			logger.Add( Logger.LogLevel.Error, StringResources.Get( -1179153112 ) );
			MessageBox.Show( StringResources.Get( -1179153079 ), windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
		}

		// Cleans up the script when an exception skipped the delete inside the try block.
		try {
			if ( scriptPath != string.Empty && File.Exists( scriptPath ) ) {
				File.Delete( scriptPath );
			}
		}
		catch {
		}

		return processId;
	}

	/// <summary>
	/// With processId 0, returns the first process with that name. Otherwise returns processId only
	/// when a process with that name has that id. Returns 0 when nothing matches.
	/// </summary>
	private int FindProcessId( string processName, int processId ) {
		Process[] processes = Process.GetProcessesByName( processName.ToLowerInvariant() );
		if ( processes.Length > 0 ) {
			if ( processId != 0 ) {
				foreach ( Process process in processes ) {
					if ( process.Id == processId ) {
						return process.Id;
					}
				}
			} else {
				return processes[0].Id;
			}
		}

		return 0;
	}

	/// <summary>
	/// Ends only the first process returned for the name. A failure is both logged and shown, and
	/// no exception escapes.
	/// </summary>
	private void KillProcess( string processName ) {
		try {
			Process[] processes = Process.GetProcessesByName( processName.ToLowerInvariant() );
			if ( processes.Length > 0 ) {
				processes[0].Kill();
			}
		}
		catch ( Exception ex ) {
			logger.Add( Logger.LogLevel.Error, StringResources.Get( -1179153037 ) + processName + StringResources.Get( -1179152999 ) );
			MessageBox.Show( StringResources.Get( -1179153012 ) + processName + StringResources.Get( -1179152965 ) + ex.Message, windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
		}
	}

	/// <summary>
	/// Rebuilds the list with the placeholder at index 0 and reselects the saved driver when it is
	/// still present. When dataPath is missing, only the placeholder remains.
	/// </summary>
	private void LoadDrivers() {
		try {
			string lastDriver = rF_Scan.Properties.Settings.Default.LastDriver.Trim();

			comboBoxDriver.Items.Clear();
			comboBoxDriver.Items.Add( StringResources.Get( -1179152992 ) ); // add a dummy entry
			comboBoxDriver.SelectedIndex = 0;

			if ( !Directory.Exists( dataPath ) ) {
				MessageBox.Show( StringResources.Get( -1179152938 ) + dataPath + StringResources.Get( -1179150741 ), windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
				return;
			}

			// every driver folder holds a file named after the folder
			foreach ( string folder in Directory.GetDirectories( dataPath ) ) {
				// A folder path that ends in a separator leaves an empty last part, so the part
				// before it names the folder.
				string[] parts = folder.Split( new char[] { Path.DirectorySeparatorChar } );
				string fileName;
				if ( !string.IsNullOrEmpty( parts[parts.Length - 1].Trim() ) )
					fileName = parts[parts.Length - 1].Trim() + StringResources.Get( -1179153388 );
				else
					fileName = parts[parts.Length - 2].Trim() + StringResources.Get( -1179153388 );

				// A folder counts as a driver only when it holds a file named after the folder
				// plus the driver-file extension, the same layout GetDriverFile and
				// OnWatcherChanged expect.
				if ( File.Exists( folder + Path.DirectorySeparatorChar.ToString() + fileName ) ) {
					string driver = Path.GetFileNameWithoutExtension( fileName );
					comboBoxDriver.Items.Add( driver );
					// Setting Text selects the saved driver and raises
					// OnDriverSelectedIndexChanged.
					if ( driver == lastDriver ) {
						comboBoxDriver.Text = driver;
					}
				}
			}
		}
		catch ( Exception ex ) {
			MessageBox.Show( StringResources.Get( -1179153393 ) + ex.Message, windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
		}
	}

	/// <summary>
	/// Splits seconds into hours, minutes, whole seconds and a four-digit fraction. 83.25 gives 1
	/// minute, 23 seconds and 2500; 3725.5 gives 1 hour, 2 minutes, 5 seconds and 5000 and uses the
	/// format with hours.
	/// </summary>
	private string FormatLapTime( double seconds ) {
		string text;
		double rest = seconds;
		int hours = 0;
		int minutes = 0;
		int secs = 0;
		int fraction = 0;

		if ( rest - 3600d > 0d ) {
			hours = (int)Math.Floor( rest / 3600d );
			rest -= hours * 3600;
		}

		if ( rest - 60d > 0d ) {
			minutes = (int)Math.Floor( rest / 60d );
			rest -= minutes * 60;
		}

		if ( rest >= 1d ) {
			secs = (int)Math.Floor( rest );
			rest -= secs;
		}

		if ( rest > 0d ) {
			// The fraction keeps four digits by flooring: 0.25 becomes 2500.
			fraction = (int)Math.Floor( rest * 10000d );
		}

		if ( hours > 0 )
			text = string.Format( StringResources.Get( -1179153325 ), hours, minutes, secs, fraction );
		else
			text = string.Format( StringResources.Get( -1179153281 ), minutes, secs, fraction );

		return text;
	}

	private string OpenLog() {
		return OpenLog( false, 0d );
	}

	private string OpenLog( bool newFile ) {
		return OpenLog( newFile, 0d );
	}

	/// <summary>
	/// A positive lapTime forces a new file. A file opens only when none is open yet or a new one
	/// was asked for, and only for a real driver selection. Returns the current file name, which is
	/// empty when no log is open.
	/// </summary>
	private string OpenLog( bool newFile, double lapTime ) {
		if ( lapTime > 0d ) {
			newFile = true;
		}

		if ( logger.GetFileName() == string.Empty || newFile ) {
			if ( !comboBoxDriver.Text.StartsWith( StringResources.Get( -1179151450 ) ) && comboBoxDriver.Text.Trim() != string.Empty && comboBoxDriver.SelectedIndex > 0 ) {
				// The name is built from a fixed prefix, the driver with one fixed text replaced
				// by the part separator, the track with spaces turned into underscores, any lap
				// time with colons turned into dots, and sessionStamp.
				string fileName = StringResources.Get( -1179153308 ) + comboBoxDriver.Text.Trim().Replace( StringResources.Get( -1179152792 ), StringResources.Get( -1179153261 ) );
				if ( this.trackName != string.Empty ) {
					fileName = fileName + StringResources.Get( -1179153261 ) + this.trackName.Replace( ' ', '_' );
				}
				if ( lapTime > 0d ) {
					fileName = fileName + StringResources.Get( -1179153261 ) + FormatLapTime( lapTime ).Replace( ':', '.' );
				}
				fileName = fileName + StringResources.Get( -1179153261 ) + this.sessionStamp + StringResources.Get( -1179153269 );

				// The file goes into a fixed logs subfolder of rootPath. A failure is shown and
				// logged, and the previous file name, if any, stays in use.
				if ( !logger.Open( Path.Combine( this.rootPath, StringResources.Get( -1179153274 ) + Path.DirectorySeparatorChar + fileName ) ) ) {
					MessageBox.Show( StringResources.Get( -1179153228 ) + logger.LastError, windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
					logger.Add( Logger.LogLevel.Error, StringResources.Get( -1179153194 ) + logger.LastError + StringResources.Get( -1179153209 ) );
				} else {
					logger.Add( Logger.LogLevel.Startup, StringResources.Get( -1179153194 ) + logger.GetFileName() + StringResources.Get( -1179153209 ) );
				}
			}
		}

		// The label shows only the file name, or a fixed text when no log is open.
		labelLogFile.Text = StringResources.Get( -1179153153 ) + ( logger.GetFileName() != string.Empty ? Path.GetFileName( logger.GetFileName() ) : StringResources.Get( -1179152351 ) );
		return logger.GetFileName();
	}

	/// <summary>
	/// Any exception gives defaultValue. The value is read into a 1024-character buffer and cut at
	/// the first NUL character, so longer values are truncated.
	/// </summary>
	private static string ReadIniValue( string fileName, string section, string key, string defaultValue ) {
		string result;
		try {
			string buffer = new string( ' ', 1024 );
			GetPrivateProfileString( section, key, defaultValue, buffer, 1024, fileName );
			result = buffer.Split( new char[] { '\0' } )[0];
		}
		catch {
			result = defaultValue;
		}

		return result;
	}

	/// <summary>
	/// Builds a display list of plugins: a fixed entry when a marker file exists in rootPath, then
	/// every file matching a pattern in the plugin folder named by an INI setting. Errors are
	/// logged, and the list built so far is returned.
	/// </summary>
	private string GetPluginList() {
		string plugins = string.Empty;
		string pluginFolder = string.Empty;
		try {
			if ( File.Exists( this.rootPath + StringResources.Get( -1179153627 ) ) ) {
				plugins = StringResources.Get( -1179153580 );
			}

			if ( File.Exists( this.rootPath + StringResources.Get( -1179153595 ) ) ) {
				// The plugin folder name is relative to rootPath; a fixed default is used when the
				// setting is missing.
				pluginFolder = ReadIniValue( this.rootPath + StringResources.Get( -1179153595 ), StringResources.Get( -1179153546 ), StringResources.Get( -1179153561 ), StringResources.Get( -1179153528 ) );
				if ( Directory.Exists( this.rootPath + pluginFolder ) ) {
					foreach ( string file in Directory.GetFiles( this.rootPath + pluginFolder, StringResources.Get( -1179153529 ) ) ) {
						plugins = plugins + Path.GetFileName( file ) + StringResources.Get( -1179153485 );
					}
				}
			}

			// When the list ends with the separator, the last two characters are cut off.
			if ( plugins.EndsWith( StringResources.Get( -1179153485 ) ) ) {
				plugins = plugins.Substring( 0, plugins.Length - 2 );
			}

			if ( plugins.Length > 0 ) {
				// The prefix is added only to a non-empty list, so an empty result means no
				// plugins were found.
				plugins = StringResources.Get( -1179153492 ) + plugins;
			}
		}
		catch ( Exception ex ) {
			logger.Add( Logger.LogLevel.Error, StringResources.Get( -1179153449 ) + ex.Message );
		}

		return plugins;
	}

	/// <summary>
	/// Resolved through ReadPathSetting, so it depends on rootPath already being set.
	/// </summary>
	private string GetUserDataPath() {
		string path = ReadPathSetting( StringResources.Get( -1179153546 ), StringResources.Get( -1179153414 ), StringResources.Get( -1179153432 ) );
		logger.Add( Logger.LogLevel.Startup, StringResources.Get( -1179153896 ) + path );
		return path;
	}

	/// <summary>
	/// Uses a fixed subfolder of the user's Documents folder only when both EnvironmentChecks calls
	/// return true; otherwise it uses the game folder.
	/// </summary>
	private string GetSettingsRoot() {
		string root = this.rootPath;
		if ( EnvironmentChecks.IsUserFolderEnabled() && EnvironmentChecks.UserFolderExists() ) {
			string documents = Environment.GetFolderPath( Environment.SpecialFolder.Personal );
			documents = documents + Path.DirectorySeparatorChar + StringResources.Get( -1179149609 ) + Path.DirectorySeparatorChar;
			root = documents;
		}

		return root;
	}

	/// <summary>
	/// Reads a path from the INI under settingsRoot. Absolute values come back as they are; any
	/// other value is appended to rootPath, not settingsRoot.
	/// </summary>
	private string ReadPathSetting( string section, string key, string defaultValue ) {
		if ( this.settingsRoot == string.Empty ) {
			this.settingsRoot = GetSettingsRoot();
		}

		string value = ReadIniValue( this.settingsRoot + StringResources.Get( -1179153595 ), section, key, defaultValue ).Trim();
		// When the value ends with a fixed suffix, its last character is cut off.
		if ( value.EndsWith( StringResources.Get( -1179153920 ) ) ) {
			value = value.Substring( 0, value.Length - 1 );
		}

		// absolute paths are returned as they are
		if ( value.StartsWith( StringResources.Get( -1179153864 ) ) || value.Contains( StringResources.Get( -1179148600 ) ) ) {
			return value;
		}

		return ( this.rootPath + value ).Trim();
	}

	/// <summary>
	/// Returns dataPath, the driver folder, then the driver-named file, but only when that file
	/// exists; a blank selection or a missing file gives an empty string.
	/// </summary>
	private string GetDriverFile() {
		if ( comboBoxDriver.Text.Trim() != string.Empty ) {
			string path = dataPath;
			path = path + Path.DirectorySeparatorChar + comboBoxDriver.Text.Trim();
			path = path + Path.DirectorySeparatorChar + comboBoxDriver.Text.Trim() + StringResources.Get( -1179153388 );
			if ( File.Exists( path ) ) {
				return path;
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Reads the track from a fixed section and key of the driver file; a missing file or key gives
	/// an empty string.
	/// </summary>
	private string ReadTrackName( string driverFile ) {
		if ( File.Exists( driverFile ) ) {
			return ReadIniValue( driverFile, StringResources.Get( -1179153871 ), StringResources.Get( -1179153875 ), string.Empty ).Trim();
		}

		return string.Empty;
	}

	/// <summary>
	/// Called during RunScan's process scans. Returns at once when no game is tracked, and any
	/// exception, for example from a short buffer, is swallowed.
	/// </summary>
	internal void PollProcessState() {
		try {
			if ( this.gameProcessId < 1 ) {
				return;
			}

			int size = 2048;
			byte[] buffer = new byte[size];
			int mode = 2;
			// Mode 2 with module flags is queried into 2048 bytes first; any nonzero result
			// retries once with the size that Query reported, and a second failure gives up
			// silently for this poll.
			int result = MemoryReader.Query( buffer, out size, true, mode, ReadFlags.Modules, 0 );
			if ( result != 0 ) {
				buffer = new byte[size];
				result = MemoryReader.Query( buffer, out size, true, mode, ReadFlags.Modules, 0 );
				if ( result != 0 ) {
					return;
				}
			}

			// Layout as read here: a 4-byte record count, then each record starts with a 4-byte
			// process id, followed by three strings read by ByteReader, which advances the offset.
			int offset = 0;
			int count = BitConverter.ToInt32( buffer, offset );
			offset += 4;
			ScanResultSet results = new ScanResultSet();
			for ( int i = 0; i < count; i++ ) {
				ScanRecord record = new ScanRecord( results );
				int processId = BitConverter.ToInt32( buffer, offset );
				record.SetProcessId( processId );
				offset += 4;
				record.SetType( RecordType.None );
				record.SetName( ByteReader.ReadString( buffer, ref offset, false ) );
				record.AddDetail( ByteReader.ReadString( buffer, ref offset, true ) );
				record.AddDetail( ByteReader.ReadString( buffer, ref offset ) );

				// Only records for the tracked game are logged, each name once until a different
				// one appears.
				if ( record.GetProcessId() == this.gameProcessId && record.GetName().ToString() != this.lastRecordName ) {
					this.lastRecordName = record.GetName().ToString();
					logger.Add( Logger.LogLevel.ProcessScan, StringResources.Get( -1179153835 ) + this.gameProcessId + StringResources.Get( -1179153815 ) + record.GetName().ToString() );
				}
			}
		}
		catch {
		}
	}

	/// <summary>
	/// Saves the option immediately; StartGame reads the checkbox when it builds the script.
	/// </summary>
	private void OnFullProcCheckedChanged( object sender, EventArgs e ) {
		rF_Scan.Properties.Settings.Default.UseFullproc = checkBoxFullProc.Checked;
		rF_Scan.Properties.Settings.Default.Save();
	}

	/// <summary>
	/// Saves the option immediately; StartGame and StopHighVoltageApp read the checkbox.
	/// </summary>
	private void OnHighVoltageCheckedChanged( object sender, EventArgs e ) {
		rF_Scan.Properties.Settings.Default.rFHighVoltage = checkBoxHighVoltage.Checked;
		rF_Scan.Properties.Settings.Default.Save();
	}

	/// <summary>
	/// Looks for the high voltage app in the root folder and its child folders
	/// </summary>
	/// <returns>returns empty string if not found</returns>
	private string FindHighVoltagePath() {
		// Checks rootPath first, then each direct subfolder in turn, and takes the first match;
		// deeper folders are not searched.
		string path = string.Empty;
		if ( File.Exists( this.rootPath + StringResources.Get( -1179153766 ) ) ) {
			path = this.rootPath + StringResources.Get( -1179153766 );
		}
		else {
			foreach ( string folder in Directory.GetDirectories( this.rootPath ) ) {
				if ( File.Exists( folder + Path.DirectorySeparatorChar + StringResources.Get( -1179153766 ) ) ) {
					path = folder + Path.DirectorySeparatorChar + StringResources.Get( -1179153766 );
					break;
				}
			}
		}
		return path;
	}

	/// <summary>
	/// Tests the text exactly as typed, without trimming it.
	/// </summary>
	private bool ExternalAppExists() {
		return File.Exists( textBoxExternalApp.Text );
	}

	/// <summary>
	/// Lowercases the plugin list, removes a fixed text, splits on semicolons and needs one piece
	/// to equal the required entry exactly. The message is shown here, so callers only return.
	/// </summary>
	private bool CheckPluginInstalled( bool beforeScan ) {
		List<string> plugins = new List<string>();
		string pluginList = GetPluginList().ToLowerInvariant().Replace( StringResources.Get( -1179152236 ), string.Empty );
		plugins.AddRange( pluginList.Split( new char[] { ';' } ) );

		if ( !plugins.Contains( StringResources.Get( -1179153789 ).ToLowerInvariant() ) ) {
			MessageBox.Show( StringResources.Get( -1179153760 ), windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
			return false;
		}

		return true;
	}

	/// <summary>
	/// Builds the about text from fixed pieces, with the game name in two of them, and shows it
	/// under the window title.
	/// </summary>
	private void OnAboutClick( object sender, EventArgs e ) {
		string text = windowTitle + StringResources.Get( -1179152750 );
		text += StringResources.Get( -1179154138 );
		text = text + StringResources.Get( -1179154070 ) + this.gameName + StringResources.Get( -1179153990 );
		text += StringResources.Get( -1179153949 );
		text += StringResources.Get( -1179154273 );
		text += StringResources.Get( -1179154239 );
		text += StringResources.Get( -1179152750 );
		text += StringResources.Get( -1179154138 );
		text += StringResources.Get( -1179154688 );
		text = text + StringResources.Get( -1179154636 ) + this.gameName + StringResources.Get( -1179154619 );
		text += StringResources.Get( -1179154553 );
		text += StringResources.Get( -1179154935 );
		text += StringResources.Get( -1179154239 );
		MessageBox.Show( text, windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
	}

	/// <summary>
	/// Opens a log first, so the logger has a current file before old logs are deleted.
	/// </summary>
	private void OnCleanLogsClick( object sender, EventArgs e ) {
		OpenLog();
		// The prompt shows the age in hours: 2 days gives 48.
		int days = 2;
		if ( MessageBox.Show( StringResources.Get( -1179154785 ) + ( days * 24 ) + StringResources.Get( -1179154738 ), windowTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes ) {
			int deleted = logger.DeleteOldLogs( days );
			// A negative count means the delete failed, a positive one is the number of files
			// removed, and 0 means no file was old enough.
			if ( deleted < 0 ) {
				MessageBox.Show( StringResources.Get( -1179152244 ) + logger.LastError, windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
				return;
			}

			if ( deleted > 0 ) {
				MessageBox.Show( StringResources.Get( -1179154692 ) + deleted + StringResources.Get( -1179154710 ), windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
				return;
			}

			MessageBox.Show( StringResources.Get( -1179155169 ), windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
		}
	}

	/// <summary>
	/// Ids below 1 and any lookup error, such as a process that has exited or a module that cannot
	/// be read, give an empty string.
	/// </summary>
	private string GetProcessPath( int processId ) {
		if ( processId < 1 ) {
			return string.Empty;
		}

		try {
			Process process = Process.GetProcessById( processId );
			return process.MainModule.FileName;
		}
		catch {
		}

		return string.Empty;
	}

	/// <summary>
	/// The checkbox state is saved only while a path is entered; otherwise OnExternalAppValidated
	/// saves it together with the path.
	/// </summary>
	private void OnExternalAppCheckedChanged( object sender, EventArgs e ) {
		if ( textBoxExternalApp.Text.Trim() != string.Empty ) {
			rF_Scan.Properties.Settings.Default.RunExternalApp = checkBoxExternalApp.Checked;
			rF_Scan.Properties.Settings.Default.Save();
		}
	}

	/// <summary>
	/// Runs after validation has passed, so a saved non-blank path points to an existing file.
	/// </summary>
	private void OnExternalAppValidated( object sender, EventArgs e ) {
		rF_Scan.Properties.Settings.Default.RunExternalApp = checkBoxExternalApp.Checked;
		rF_Scan.Properties.Settings.Default.PathExternalApp = textBoxExternalApp.Text;
		rF_Scan.Properties.Settings.Default.Save();
		checkBoxExternalApp.Enabled = textBoxExternalApp.Text.Trim().Length > 0;
	}

	/// <summary>
	/// Cancelling keeps focus in the text box until the path is cleared or points to an existing
	/// file.
	/// </summary>
	private void OnExternalAppValidating( object sender, CancelEventArgs e ) {
		if ( textBoxExternalApp.Text.Trim().Length > 0 && !ExternalAppExists() ) {
			MessageBox.Show( StringResources.Get( -1179155137 ), windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
			e.Cancel = true;
		}
	}

	/// <summary>
	/// Moving focus into the text box and then out to the button raises Validating and Validated,
	/// so the chosen path is checked and saved the same way as typed text.
	/// </summary>
	private void OnBrowseClick( object sender, EventArgs e ) {
		if ( openFileDialog.ShowDialog() == DialogResult.Cancel ) {
			return;
		}

		string fileName = openFileDialog.FileName;
		if ( fileName == string.Empty ) {
			return;
		}

		textBoxExternalApp.Focus();
		textBoxExternalApp.Text = fileName;
		buttonBrowse.Focus();
	}

	/// <summary>
	/// The process is waited on under the file's own name without its extension.
	/// </summary>
	private bool StartExternalProcess( string path, int waitSeconds ) {
		return StartProcess( path, waitSeconds, path );
	}

	/// <summary>
	/// Returns true when the process started and appeared, or was already running; returns false
	/// when it never appeared or the file is missing. processName is cut to its file name without
	/// extension before the lookups.
	/// </summary>
	private bool StartProcess( string path, int waitSeconds, string processName ) {
		processName = Path.GetFileNameWithoutExtension( processName );
		if ( path != string.Empty && File.Exists( path ) ) {
			if ( FindProcessId( processName, 0 ) == 0 ) {
				this.externalProcess = new Process();
				// Starts the file by its name with its own folder as the working directory.
				this.externalProcess.StartInfo.FileName = Path.GetFileName( path );
				this.externalProcess.StartInfo.WorkingDirectory = Path.GetDirectoryName( path );
				this.externalProcess.Start();

				// wait until the process shows up
				int counter = 0;
				// Polls every 10 ms and gives up after 501 checks, about 5 s, with a message.
				while ( FindProcessId( processName, 0 ) == 0 ) {
					if ( counter > 500 ) {
						MessageBox.Show( string.Format( StringResources.Get( -1179155086 ), processName ), windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
						return false;
					}

					System.Threading.Thread.Sleep( 10 );
					counter++;
				}

				// Then waits a fixed waitSeconds × 100 × 10 ms, which is 5 s for the value 5 used
				// by StartGame, so the program can finish starting.
				for ( counter = 0; counter < waitSeconds * 100; counter++ ) {
					System.Threading.Thread.Sleep( 10 );
				}

				logger.Add( Logger.LogLevel.Startup, string.Format( StringResources.Get( -1179155069 ), processName, this.externalProcess.Id ) );
			} else {
				logger.Add( Logger.LogLevel.Startup, string.Format( StringResources.Get( -1179155033 ), processName, FindProcessId( processName, 0 ) ) );
			}

			// An already running process also counts as success, and its id is logged.
			return true;
		}

		if ( path != string.Empty ) {
			MessageBox.Show( string.Format( StringResources.Get( -1179154945 ), path ), windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
		}

		return false;
	}

	/// <summary>
	/// Updates verboseMode too, which RunScan reads on each scan to choose its intervals.
	/// </summary>
	private void OnVerboseCheckedChanged( object sender, EventArgs e ) {
		rF_Scan.Properties.Settings.Default.VerboseScan = checkBoxVerbose.Checked;
		rF_Scan.Properties.Settings.Default.Save();
		verboseMode = rF_Scan.Properties.Settings.Default.VerboseScan;
	}
}
