/*
 * Keeps an Android phone talking over Bluetooth LE with one bound device, using a polled state
 * machine. PerformLoop is called over and over. Based on the string in deviceCommModeWork, it runs
 * either the normal loop or the scan loop. The normal loop watches the bound device's
 * advertisements or holds a GATT connection to it. The scan loop lists nearby devices for pairing.
 * BluetoothLEManager callbacks only set flags, timestamps and sub-states, which the next pass
 * reads. While connected, NormalHandleRequestComm syncs device state and configuration with the
 * shared MainCoreConf, and may upload firmware. Results reach the app through EventDeviceCommDo
 * string events and read-only properties. PerformLoop does nothing until Init has created the
 * manager, and mainConf must be supplied before the normal loop reads it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using SolnoNex.Data;
using ElleVex.Bluetooth.Interface;
using ElleVex.Bluetooth.Manager;
using System.Collections.ObjectModel;
using ElleVex.Bluetooth.Model;
using Android.Bluetooth;
using ElleVex.Dialog.Interface;
using ElleVex.Flash;

namespace SolnoNex.Core
{


	/// <summary>
	/// The loop, the manager callbacks and the tasks started by Disconnect and NoCommTask all read
	/// and write these fields. Most are volatile so each side sees the others' latest writes.
	/// </summary>
	public class DeviceCommController : IBluetoothScanManaging, IBluetoothLoop
	{
		/// <summary>
		/// Copy of mainConf taken just before each connection attempt. After the first sync of a
		/// session, CheckAndShowConfigDifferences compares it with the values the device wrote into
		/// mainConf.
		/// </summary>
		private MainCoreConf lastConfig;

		/// <summary>
		/// Refreshed from the manager on every PerformLoop pass while LE is supported. Forced to
		/// false when it is not supported.
		/// </summary>
		private volatile bool localizationForBLEEnabled = false; //wymagane do działania BLE
		/// <summary>
		/// Set once in Init and not refreshed afterwards. When it is false, PerformLoop skips both
		/// mode loops.
		/// </summary>
		private volatile bool bluetoothBLESupported = true; //wymagane do działania BLE
		private volatile bool bluetoothBLEEnabled = true; //wymagane do działania BLE

		/// <summary>
		/// Set by Disconnect and cleared 30 s later by the task it starts, or when the GUI toggles
		/// scan mode. While it is true, normalLogicMonitor starts no new connection attempt.
		/// </summary>
		private volatile bool waitForOtherPhoneConnecting = false;

		/// <summary>
		/// False until the first successful state read after each idle reset. That false-to-true
		/// step makes NormalHandleRequestComm treat the read as a full sync.
		/// </summary>
		private volatile bool confAndStateReadedFromDeviceState = false;
		private volatile bool isConnectedToDeviceState = false; //czy jestesmy połączeni do urz



		/// <summary>
		/// Latch so that the no-comm event is raised once per outage. It is set by the scan path or
		/// by NoCommTask. When communication returns, the scan path or service discovery clears it
		/// and raises onChangeFromDeviceReturnComm.
		/// </summary>
		private bool onChangeFromDeviceNoComm = false;
		public bool OnChangeFromDeviceNoComm { get => onChangeFromDeviceNoComm; set => onChangeFromDeviceNoComm = value; }


		/// <summary>
		/// Set by Disconnect and cleared when services are discovered. While it is set, NoCommTask
		/// raises no no-comm event.
		/// </summary>
		private bool diconnectedByOtherDevice = false;

		/// <summary>
		/// True while scanBLEEnd keeps finding the bound device's advertisement data. It turns
		/// false after 60 s without it, or on any idle reset.
		/// </summary>
		private volatile bool isConnectedToDeviceStateScanMode = false;
		public bool IsConnectedToDeviceStateScanMode => isConnectedToDeviceStateScanMode;

		/// <summary>
		/// Set when a scanned device advertises bit 0 of its first manufacturer byte. Once set,
		/// scanBLEMonitor stops rebuilding the live list, until the next scan start resets the
		/// flag.
		/// </summary>
		public bool PairModeFlag { get; set; } = false;


		/// <summary>
		/// Moved to now whenever the bound device's advertisement is parsed or a connection
		/// completes. The 30 s and 60 s loss limits in scanBLEEnd are measured from here.
		/// </summary>
		private DateTime lastTimeStampOfScanConnectedDeviceSee = DateTime.MinValue;
		public DateTime LastTimeStampOfScanConnectedDeviceSee => lastTimeStampOfScanConnectedDeviceSee;

		/// <summary>
		/// Start of the current 4-minute period. When a period ends, scanBLEEnd asks for one
		/// connection ping.
		/// </summary>
		private DateTime lastTimeStampOfScanIntervalConnectLoop = DateTime.MinValue;

		/// <summary>
		/// Time of the last successful GATT state or info read.
		/// </summary>
		private DateTime lastTimeStampOfConnectedDeviceSee = DateTime.MinValue;
		public DateTime LastTimeStampOfConnectedDeviceSee => lastTimeStampOfConnectedDeviceSee;

		/// <summary>
		/// Takes the value "startcomm" on idle resets and disconnects, and "nocomm" on the first
		/// completed connection of a session.
		/// </summary>
		public string stateConnectionFlagVState;
		public string StateConnectionFlagVState => stateConnectionFlagVState;



		/// <summary>
		/// The fields from here to the battery text mirror the last GATT state read.
		/// updateNormalVarsToIdleDisconnected puts them back to these start values.
		/// </summary>
		private volatile bool isSzumOnState = false;
		public bool IsSzumOnState => isSzumOnState;

		private volatile bool isSzumOnCyckleState = false;
		public bool IsSzumOnCyckleState => isSzumOnCyckleState;

		/// <summary>
		/// Marks an edge, not a level. It is true only on the pass where the device's cry counter
		/// differs from the last counter seen.
		/// </summary>
		private volatile bool isCzujnikSnuTriggeredState = false;
		public bool IsCzujnikSnuTriggeredState => isCzujnikSnuTriggeredState;

		private volatile bool isDevicePairingState = false;
		public bool IsDevicePairingState => isDevicePairingState;


		/// <summary>
		/// Both remaining times are copied unchanged from the device state read.
		/// </summary>
		private volatile int audioTimeLeftState = 0;
		public int AudioTimeLeftState => audioTimeLeftState;

		private volatile int audioTimeLeftCyckleState = 0;
		public int AudioTimeLeftCyckleState => audioTimeLeftCyckleState;

		/// <summary>
		/// Text form of battery levels 0 to 5. "critical" is also the reset value used when
		/// disconnected.
		/// </summary>
		private volatile string batteryStateState = "critical";
		public string BatteryStateState => batteryStateState;


		/// <summary>
		/// Top-level mode. "normalStart" and "normal" run NormalHandleLoop. "scanStart", "scan" and
		/// "scanEnd" run ScanHandleLoop. The start values and "scanEnd" last one pass and then move
		/// to a steady mode.
		/// </summary>
		private volatile string deviceCommModeWork = "normalStart";
		public string DeviceCommModeWork => deviceCommModeWork;

		//Normal Mode
		private volatile string normalModeModeWork = "scanBLEStart";


		//Scan Mode
		private volatile string scanModeModeWork = "scanBLEStart";

		/// <summary>
		/// Null before Init and after Destroy. PerformLoop and the public advertise wrappers check
		/// for null before using it.
		/// </summary>
		private volatile BrivoMex.Lib.BluetoothLEManager bluetoothLEManager;

		/// <summary>
		/// Starts true. In the background, the normal loop connects only while a force condition
		/// holds, and otherwise scans passively or stays idle. In the foreground it always
		/// connects.
		/// </summary>
		private volatile bool backgroundModeApp = true;

		/// <summary>
		/// Set by the scan-timeout callback. Normal mode waits 6 s after it before starting a new
		/// passive scan.
		/// </summary>
		private DateTime normalLastScanTimeEnd = DateTime.MinValue;

		/// <summary>
		/// Set by the scan-timeout callback in scan mode. The scan loop and the background scan
		/// wait 1 s after it before scanning again.
		/// </summary>
		private DateTime scanLastScanTimeEnd = DateTime.MinValue;

		/// <summary>
		/// Starts as an empty delegate so that raising it needs no null check. Destroy sets it to
		/// null, and Init puts the empty delegate back.
		/// </summary>
		public event EventHandler<DeviceCommEventArgs> EventDeviceCommDo = delegate { };

		/// <summary>
		/// Checked before each firmware chunk is written. Setting it to false stops the upload,
		/// which is then reported as ending with an error.
		/// </summary>
		private volatile bool continueFlashing = true;
		public bool ContinueFlashing { get => continueFlashing; set => continueFlashing = value; }

		/// <summary>
		/// When true, the next configuration write also sends the sensitivity tables, on firmware
		/// at or above the version threshold. The flag is cleared at the end of every normal-loop
		/// pass.
		/// </summary>
		public bool SensitivenessChanged { get; set; }

		private volatile bool backgroundModeAppChanged = false;

		/// <summary>
		/// Counts discovery callbacks.
		/// </summary>
		private volatile int deviceDiscoveryProgress = 0;

		/// <summary>
		/// Last cry counter seen, whether from an advertisement byte or a state read. A different
		/// new value means a new detection.
		/// </summary>
		private volatile int cryDetectedCounterLast = 0;

		/// <summary>
		/// Cry-alarm events are limited to one per 60 s. Resetting this to MinValue lets the next
		/// detection fire at once.
		/// </summary>
		private DateTime lastTimeCryDetected = DateTime.MinValue;

		/// <summary>
		/// Limits the Bluetooth-disabled onChangeFromDevice event to one every 6 s.
		/// </summary>
		private DateTime lastEventNoCommStateDeath = DateTime.MinValue;

		/// <summary>
		/// When true, the next parsed advertisement only records the counter as a baseline and
		/// clears the trigger. It is set again after a 60 s loss.
		/// </summary>
		private volatile bool forceInitStateFromScanDevice = true;

		/// <summary>
		/// Set to true by every idle reset. The first completed connection after that runs the
		/// first-connect branch in normalLogicMonitor.
		/// </summary>
		private volatile bool firstActionAfterConnectSeq = true;

		/// <summary>
		/// Taken from bit 2 of the bound device's first manufacturer byte in scanBLEEnd. It is
		/// reported in the return-comm event and also when services are discovered.
		/// </summary>
		private volatile bool cyckleActive = false;

		/// <summary>
		/// Taken from bit 3 of the same byte. The loop compares it with mainConf.nianiaOnOffConf.
		/// </summary>
		private volatile bool cyckleActiveNianiaActive = false;

		private volatile int scanBeforeConnectCounter = 0;

		/// <summary>
		/// Set by SetFlashRequired. Each comm pass checks it. It is cleared after a flash attempt,
		/// when firmware is already current, or when FlashHelper reports the time has run out.
		/// </summary>
		private volatile bool shouldFlashDevice = false;




		/// <summary>
		/// Connection record for the bound address. The normal loop replaces it whenever it
		/// re-plans. A record built with a null device has a null address, so connect and
		/// disconnect callbacks never match it.
		/// </summary>
		private volatile DeviceBindRecord deviceBindRecord = new DeviceBindRecord(null);

		public class DeviceScanResult
		{
			public BluetoothDevice device;

			public string address;

			public bool processing;

			public bool connected;

			public bool connectedComplete;

			public DateTime connectProccessStart = DateTime.MinValue;

			public bool commProccessedLogic;

			public bool pairMode;

			public bool errorCommFlag;

			public string version;
		}
		/// <summary>
		/// Rebuilt from the manager's discovered list on every monitor and end pass of the scan
		/// loop.
		/// </summary>
		private volatile Dictionary<string, DeviceScanResult> deviceScanResult = new Dictionary<string, DeviceScanResult>();
		/// <summary>
		/// Copied from the live list only when a scan ends. It feeds GetDeviceListInReadyMode and
		/// is cleared at scan start, at scan end and by the background scan.
		/// </summary>
		private volatile Dictionary<string, DeviceScanResult> deviceScanResultPersistent = new Dictionary<string, DeviceScanResult>();
		/// <summary>
		/// Tracks one connection attempt. processing blocks a second attempt, connected and
		/// connectedComplete come from callbacks, and errorCommFlag ends the attempt.
		/// </summary>
		public class DeviceBindRecord
		{
			public BluetoothDevice device;
			public string address;

			/// <summary>
			/// True from ConnectToDevice until the connect timeout or the disconnect callback sets
			/// it back to false.
			/// </summary>
			public bool processing;

			public bool connected;

			public bool connectedComplete;

			public DateTime connectProccessStart = DateTime.MinValue;

			/// <summary>
			/// Set by timeouts, disconnects, failed GATT steps and finished flashes.
			/// normalLogicMonitor then moves to normalLogicEnd, which disconnects and re-plans.
			/// </summary>
			public bool errorCommFlag = false;

			public DeviceBindRecord(BluetoothDevice _device)
			{
				device = _device;
				if (device != null) address = device.Address;
			}
		}
		/// <summary>
		/// EventType carries the event name. Data is mainConf, a bool, a progress string or null,
		/// depending on the event. Flag is set only by the (string, bool) constructor.
		/// </summary>
		public class DeviceCommEventArgs : EventArgs
		{
			public string EventType;
			public object Data;
			public bool Flag;

			public DeviceCommEventArgs()
			{

			}

			public DeviceCommEventArgs(string e)
			{
				this.EventType = e;
			}

			public DeviceCommEventArgs(string e, object _data) : this(e)
			{
				this.Data = _data;
			}

			public DeviceCommEventArgs(string eventType, bool flag) : this(eventType)
			{
				Flag = flag;
			}
		}


		public bool BluetoothBLESupported => bluetoothBLESupported;

		public bool BluetoothBLEEnabled => bluetoothBLEEnabled;


		public bool LocalizationForBLEEnabled => localizationForBLEEnabled;



		public bool ConfigurationReadedFromDeviceState => confAndStateReadedFromDeviceState;

		public bool IsConnectedToDeviceState => isConnectedToDeviceState;



		/// <summary>
		/// No setup happens here. Init creates the manager and subscribes to its events.
		/// </summary>
		public DeviceCommController()
		{
		}


		/// <summary>
		/// Both are created only when the default adapter offers an LE advertiser. The code
		/// null-checks them everywhere.
		/// </summary>
		private SolnoNex.Dialog.LanteVexUserDialog _lanteVexUserDialog;

		private ScanBleManager _scanBleManager;
		/// <summary>
		/// Copied from deviceBindRecord.connectedComplete on each pass. While it is true, the
		/// scan-timeout callback leaves the normal sub-state alone.
		/// </summary>
		private bool performBackgroundAdvertisement;


		/// <summary>
		/// Creates and initializes the manager before checking LE support. It subscribes the five
		/// handlers, marks the controller initialized, then sets up advertising, which may have to
		/// wait until Bluetooth is on.
		/// </summary>
		public void Init()
		{
			SensitivenessChanged = false;
			EventDeviceCommDo = delegate { };

			bluetoothLEManager = new BrivoMex.Lib.BluetoothLEManager();
			bluetoothLEManager.Init();

			bluetoothBLESupported = BrivoMex.Lib.BluetoothLEManager.CheckBluetoothLESupport();

			bluetoothLEManager.EventScanTimeoutEnd += BluetoohLEScanTimeout;
			bluetoothLEManager.EventDeviceDiscovered += BluetoohLEDeviceDiscovered;
			bluetoothLEManager.EventDeviceConnected += BluetoohLEDeviceConnected;
			bluetoothLEManager.EventDeviceDisconnected += BluetoohLEDeviceDisconnected;
			bluetoothLEManager.EventServiceDiscovered += BluetoohLEDeviceConnectedComplete;

			continueFlashing = true;

			IsInitialized = true;

			InitializeAdvertise();
		}

		private bool IsAdvertiseInitialized;

		/// <summary>
		/// Needs MainViewActivity.Current and its web view. PerformLoop calls it again on each pass
		/// while Bluetooth is on and advertising is not yet set up. The scan manager gets the
		/// current bound address.
		/// </summary>
		public void InitializeAdvertise()
		{

            if (BluetoothAdapter.DefaultAdapter.BluetoothLeAdvertiser != null)
			{
				_lanteVexUserDialog =
					new SolnoNex.Dialog.LanteVexUserDialog(MainViewActivity.Current
						.FindViewById<Android.Webkit.WebView>(Resource.Id.webView1));
				_scanBleManager =
					new ScanBleManager(this, _lanteVexUserDialog, deviceAddressToBindTo);
				IsAdvertiseInitialized = true;
			}
		}

        /// <summary>
        /// Only sets the flag. The flash itself runs inside NormalHandleRequestComm on the next
        /// pass with a completed connection.
        /// </summary>
        public void SetFlashRequired()
		{
            if (!shouldFlashDevice)
			{
				shouldFlashDevice = true;
			}

		}

		/// <summary>
		/// Once the manager is null, PerformLoop does nothing until Init runs again.
		/// </summary>
		public void Destroy()
		{
			if (bluetoothLEManager != null)
			{
				bluetoothLEManager.Destroy();
			}

			bluetoothLEManager = null;

			// A pending no-comm timer would otherwise raise the event cleared below.
			if (noCommTask != null)
			{
				noCommTask.Cancel();
			}

			EventDeviceCommDo = null;
			ContinueFlashing = false;
			SensitivenessChanged = false;
			if (_scanBleManager != null)
			{

				// The shared static log is shut down only when a scan manager existed.
				_scanBleManager.OnDestroy();
				if (ScanBleManager.Log != null) ScanBleManager.Log.OnDestroy();
			}
		}

		public void TakeUserToLocalizationActivity()
		{
			BrivoMex.Lib.BluetoothLEManager.TakeUserToLocalizationSettings();
		}





		/// <summary>
		/// True enters scanStart unless the mode is already "scan", so repeated calls do not
		/// restart a running scan. False moves to scanEnd, and the next pass returns to
		/// normalStart.
		/// </summary>
		public void ScanUpdateGuiRequestedScanDeviceProccess(bool s)
		{
			if (_scanBleManager != null)
			{
				// waitForOtherPhoneConnecting is cleared only when the scan manager exists.
				_scanBleManager.IsPairMode = s;
				waitForOtherPhoneConnecting = false;
			}
			if (s)
			{
				if (deviceCommModeWork != "scan")
				{
					deviceCommModeWork = "scanStart";
				}
			}
			else
			{
				deviceCommModeWork = "scanEnd";
			}
		}


		/// <summary>
		/// The scan manager is updated only when its background flag really changes. The
		/// controller's own flags are always updated.
		/// </summary>
		public void AppGoToBackgroundMode(bool s)
		{
			if(_scanBleManager != null && _scanBleManager.IsBackgroundMode != s)
			{
				_scanBleManager.IsBackgroundMode = s;
            }
			backgroundModeApp = s;
			backgroundModeAppChanged = true;

			if (backgroundModeApp)
			{
                stateConnectionFlagVState= "startcomm"; //wiecej to nie potrzebne
			}


			// Going to the background starts the 24-hour latency window, unless one is already
			// running. Coming to the foreground clears the window, so the latency check then
			// returns false.
			if (backgroundModeApp)
			{
				SetForceLockLatencyPerformDoActionActivateGoToBackground();
			}
			else
			{
				SetForceLockLatencyPerformDoActionCancelGoToForeground();
			}
		}



		private volatile bool forceConnectUpdateStateConfOneLoop = false;
		/// <summary>
		/// Asks for one connect-and-sync pass. While it is true, NormalHandleRequestComm pushes the
		/// app's mode and configuration to the device instead of copying device state in. It is
		/// cleared after that comm pass.
		/// </summary>
		public void SetForceConnectUpdateStateConfOneLoop(bool s) //dla wymusenia po operacjach na layoucie ekr konfiguracja
		{
			forceConnectUpdateStateConfOneLoop = s;
		}


		/// <summary>
		/// mainConf is shared by reference. This class writes device values into it and reads the
		/// app's change counters from it.
		/// </summary>
		private volatile MainCoreConf mainConf = null;
		private volatile Dictionary<string, object> stateCurrent = null;
        /// <summary>
        /// The setter also updates the scan manager's Mac, so advertising follows the bound
        /// address.
        /// </summary>
        public string deviceAddressToBindTo { 
            get => _deviceAddressToBind;
            set 
            { 
                _deviceAddressToBind = value;
                if (_scanBleManager != null)
                {
                    _scanBleManager.Mac = value;
                }
            }
        }

        public string PairedDeviceAddress => _deviceAddressToBind;

        private volatile string _deviceAddressToBind = null;

        public bool IsInitialized { get; set; } = false;

        /// <summary>
        /// Stores the configuration and takes the bound address from it. The two-argument
        /// UpdateMainConf does the same.
        /// </summary>
        public void InitMainConf(MainCoreConf s, Dictionary<string, object> _stateCurrent)
        {
            mainConf = s;
            stateCurrent = _stateCurrent;
            deviceAddressToBindTo = s.deviceAddressToBindToConf;
        }

        public void UpdateMainConf(MainCoreConf s, Dictionary<string, object> _stateCurrent)
		{
			mainConf = s;
			stateCurrent = _stateCurrent;
			deviceAddressToBindTo = s.deviceAddressToBindToConf;
        }

		public void UpdateMainConf(MainCoreConf s, Dictionary<string, object> _stateCurrent, bool _SensitivenessChanged)
        {
            mainConf = s;
            stateCurrent = _stateCurrent;
            deviceAddressToBindTo = s.deviceAddressToBindToConf;
			// A false argument never clears a pending true. Only the end of a normal-loop pass
			// clears it.
			if (_SensitivenessChanged)
            SensitivenessChanged = _SensitivenessChanged;
		}



		/// <summary>
		/// Builds one dictionary per persistent scan result. "ids" holds the upper-cased address,
		/// and "currentbind" uses a case-sensitive compare with the bound address. If anything
		/// throws, it returns an empty list, not a partial one.
		/// </summary>
		public List<Dictionary<string, object>> GetDeviceListInReadyMode()
		{
			try
			{
				List<Dictionary<string, object>> l = new List<Dictionary<string, object>>();
				foreach (DeviceScanResult dcPersistentResult in deviceScanResultPersistent.Values)
				{
					Dictionary<string, object> dict = new Dictionary<string, object>();
					dict.Add("id", dcPersistentResult.address);
					dict.Add("ids", dcPersistentResult.address.ToUpper());
					dict.Add("nazwa", dcPersistentResult.device.Name);
					dict.Add("version", dcPersistentResult.version);
					dict.Add("pairmode", dcPersistentResult.pairMode);
					dict.Add("currentbind", dcPersistentResult.address == deviceAddressToBindTo);

					l.Add(dict);
				}
				return l;
			}
			catch (System.Exception)
			{
			}
			return new List<Dictionary<string, object>>();
		}

		/// <summary>
		/// Connection ping. Activate sets the flag with a count of 0. The first connect request
		/// raises the count to 1 and leaves the ping active. The second raises it to 2, which
		/// clears the ping, so a ping allows at most two attempts.
		/// </summary>
		private volatile bool forceConnectUpdateStateConfOneLoopPingForBGWork = false;
		private volatile int forceConnectUpdateStateConfOneLoopPingForBGWorkC = 0;
		private volatile bool forceConnectUpdateStateConfOneLoopPingForBGWorkSuccess = false;



		/// <summary>
		/// True only during the comm pass that follows the first successful state read of a
		/// session. That pass does the full read and baseline handling.
		/// </summary>
		private volatile bool forceUpdateConfAndStateFromDevice = false;



		/// <summary>
		/// Set after a configuration write while szum is on, so the next pass sends the mode again.
		/// </summary>
		private volatile bool forceChangeModeFalseTrueCommDevice = false;
		/// <summary>
		/// Set when the app's state counter changed. It forces the configuration to be written in
		/// the same pass.
		/// </summary>
		private volatile bool forceChangeConfFalseTrueCommDevice = false;

		/// <summary>
		/// Serialized state from the last completed pass. The C variant holds only four fields, so
		/// battery or time-left changes do not count as a state change.
		/// </summary>
		private volatile string prev_sstateFromDev = null;
		private volatile string prev_sstateFromDevC = null;
		/// <summary>
		/// Last configuration JSON, with "/" and the additional configuration appended when that
		/// was read. A different string means the device-side configuration changed.
		/// </summary>
		private volatile string prev_scfgFromDev = null;

		/// <summary>
		/// App-side change counters as of the last sync. When mainConf's counters differ, the app
		/// changed state or configuration and it must be written to the device.
		/// </summary>
		private volatile int prev_stateChangeVersionState = 0;
		private volatile int prev_configurationChangeVersionState = 0;

		/// <summary>
		/// Each pass logs, refreshes the enabled and location flags, and retries advertise setup.
		/// It then runs the mode loop, raises a throttled event while Bluetooth is off, and does
		/// background scan work while connected.
		/// </summary>
		public void PerformLoop()
		{
			if (bluetoothLEManager != null)
			{
				if (bluetoothBLESupported)
				{
					if (ScanBleManager.Log != null)
					{
						// Writes the current modes and the manager's visibility flags to the
						// shared log.
						ScanBleManager.Log.WriteLog("Perform loop : + scanModeModeWork " + scanModeModeWork + "deviceCommModeWork " + deviceCommModeWork +
							"deviceVisibleInAdvertise " +
					bluetoothLEManager.deviceVisibleInAdvertiseData + "pairedDeviceVisibleInScan " +
					bluetoothLEManager.pairedDeviceVisibleInScan);
					}
					
					bluetoothBLEEnabled = bluetoothLEManager.IsBluetoothEnabled();
					// Advertise setup needs Bluetooth on, so it is retried here once Bluetooth
					// comes on.
					if(!IsAdvertiseInitialized && bluetoothBLEEnabled)
					{
                        InitializeAdvertise();
                    }
					localizationForBLEEnabled = BrivoMex.Lib.BluetoothLEManager.IsLocalizationForBLEEnabled();







					// These are separate checks, not else-ifs. normalStart becomes normal inside
					// NormalHandleLoop, so the normal check below runs the loop a second time in
					// the same pass. scanStart does the same. scanEnd sets normalStart only after
					// that check has passed, so normal mode begins on the next pass.
					if (deviceCommModeWork == "normalStart")
					{
						NormalHandleLoop();
					}
					if (deviceCommModeWork == "normal")
					{
						NormalHandleLoop();
					}
					if (deviceCommModeWork == "scanStart")
					{
						ScanHandleLoop();
					}
					if (deviceCommModeWork == "scan")
					{
						ScanHandleLoop();
					}
					if (deviceCommModeWork == "scanEnd")
					{
						ScanHandleLoop();
					}






					// The event carries mainConf. It repeats every 6 s for as long as Bluetooth
					// stays off.
					if (!bluetoothBLEEnabled)
					{
						if (DateTime.Now - lastEventNoCommStateDeath >= TimeSpan.FromMilliseconds(6000d))
						{
							lastEventNoCommStateDeath = DateTime.Now;

							EventDeviceCommDo(this, new DeviceCommEventArgs("onChangeFromDevice", mainConf));

						}
					}


				}
				else
				{
                    // Without LE support, neither mode loop runs and both requirement flags read
                    // false.
                    localizationForBLEEnabled = false;
					bluetoothBLEEnabled = false;
				}

                // Copied before the background work so the scan-timeout callback sees the current
                // connection state.
                performBackgroundAdvertisement = deviceBindRecord.connectedComplete;

                if (deviceBindRecord.connectedComplete)
				{
					// While connected, a scan keeps running beside the connection so the scan
					// manager still receives beacons.
					OnBackgroundWorkAndOtherDeviceConnecting();
                }
			}
		}

		/// <summary>
		/// Sends the data to listeners as onInternalLog and also writes it to the console.
		/// </summary>
		protected void InternalLogPerform(object data)
		{
			EventDeviceCommDo(this, new DeviceCommEventArgs("onInternalLog", data));
            Console.WriteLine("InternalLog:" + data);
        }


        /// <summary>
        /// Allows one no-comm event per outage from the scan path. It is re-armed as soon as
        /// advertisement data is found again.
        /// </summary>
        private volatile bool readyToSygnalizeNewEventAlarmCryNoComm = true;


        /// <summary>
        /// The sub-state in normalModeModeWork moves through the planning state initRetryComm, then
        /// either the passive path (scanBLEStart to scanBLEMonitor to scanBLEEnd) or the connect
        /// path (normalLogicStart to normalLogicMonitor to normalLogicEnd). The checks run in
        /// sequence, so one call can pass through several states.
        /// </summary>
        protected void NormalHandleLoop()
		{
			// Entry from normalStart stops any scan and drops every connection. It clears the
			// bound record, the timestamps and the mirrored state before planning.
			if (deviceCommModeWork == "normalStart")
			{
				deviceCommModeWork = "normal";
				normalModeModeWork = "initRetryComm";
				bluetoothLEManager.StopScanningForDevices();
				bluetoothLEManager.DisconnectAllClearAllWait();
				deviceBindRecord = new DeviceBindRecord(null);
				lastTimeCryDetected = DateTime.MinValue;
				lastTimeStampOfConnectedDeviceSee = DateTime.MinValue;
				lastTimeStampOfScanConnectedDeviceSee = DateTime.MinValue;

				stateConnectionFlagVState = "startcomm"; //przerzucamy powtornie pętle szukania połaczenia
				isConnectedToDeviceStateScanMode = false;
				scanBeforeConnectCounter = 0;



				// Also sets firstActionAfterConnectSeq, so the first connection runs the full
				// first sync.
				updateNormalVarsToIdleDisconnected();
				updateConnectionStateForFireBaseEventEnterNormal();
			}

			if (deviceCommModeWork == "normal")
			{
				// Losing Bluetooth sends any sub-state back to planning on every pass.
				if (!bluetoothLEManager.IsBluetoothEnabled())
				{
					normalModeModeWork = "initRetryComm";
				}

				// Planning sets the next sub-state and a fresh bound record. On the idle branches
				// the sub-state stays initRetryComm, so planning repeats on every pass.
				if (normalModeModeWork == "initRetryComm")
				{
					if (bluetoothLEManager.IsBluetoothEnabled())
					{
						// With a bound address, one of three cases applies, in this order. First,
						// background with monitoring on (alarm or niania, plus szum). Second,
						// background without monitoring. Third, foreground, which always connects.
						if (deviceAddressToBindTo != null)
						{
							if (backgroundModeApp && (mainConf.alarmOnOffConf || mainConf.nianiaOnOffConf) && mainConf.szumOnOffConf)
							{
								// Monitoring in the background connects only while a force
								// condition holds. These are the one-loop request, the flash lock,
								// the ping and the 24-hour latency window. Otherwise it scans
								// passively.
								if (forceConnectUpdateStateConfOneLoop || IsForceLockFlashPerformTimeoutDoForceConnection() || IsForceConnectUpdateStateConfOneLoopPingForBGWork() || IsForceLockLatencyPerformTimeoutDoForceConnection())
								{
									//ALARM I MIALO WŁACZONE, PROSTSZA PETLA SKANOWANIA
									normalModeModeWork = "normalLogicStart";
									BluetoothDevice btDevice = (bluetoothLEManager).GetBluetoothDeviceByMAC(deviceAddressToBindTo);
									deviceBindRecord = new DeviceBindRecord(btDevice);
								}
								else
								{
									// The record keeps the bound device so its address matches
									// later callbacks, even though this path does not connect.
									normalModeModeWork = "scanBLEStart";
									BluetoothDevice btDevice = (bluetoothLEManager).GetBluetoothDeviceByMAC(deviceAddressToBindTo);
									deviceBindRecord = new DeviceBindRecord(btDevice);
								}
							}
							else if (backgroundModeApp)
							{
								// Without monitoring, the background connects only under a force
								// condition. Otherwise it stays idle in planning, with an empty
								// record.
								if (forceConnectUpdateStateConfOneLoop || IsForceLockFlashPerformTimeoutDoForceConnection() || IsForceConnectUpdateStateConfOneLoopPingForBGWork() || IsForceLockLatencyPerformTimeoutDoForceConnection())
								{
									normalModeModeWork = "normalLogicStart";
									BluetoothDevice btDevice = bluetoothLEManager.GetBluetoothDeviceByMAC(deviceAddressToBindTo);
									deviceBindRecord = new DeviceBindRecord(btDevice);
								}
								else
								{
									deviceBindRecord = new DeviceBindRecord(null);
								}
							}
							else
							{
								// In the foreground it always goes to the connect path.
								normalModeModeWork = "normalLogicStart";
								BluetoothDevice btDevice = (bluetoothLEManager).GetBluetoothDeviceByMAC(deviceAddressToBindTo);
								deviceBindRecord = new DeviceBindRecord(btDevice);
							}

                        }
						else
						{
							// With no bound address there is nothing to connect to. The empty
							// record makes every callback ignore events.
							deviceBindRecord = new DeviceBindRecord(null);
						}
					}
					else
					{
						// Bluetooth is off here, so all connection and mirrored state is reset as
						// on entry.
						deviceBindRecord = new DeviceBindRecord(null);
						lastTimeCryDetected = DateTime.MinValue;
						lastTimeStampOfConnectedDeviceSee = DateTime.MinValue;
						lastTimeStampOfScanConnectedDeviceSee = DateTime.MinValue;

						stateConnectionFlagVState = "startcomm"; //przerzucamy powtornie pętle szukania połaczenia

						isConnectedToDeviceStateScanMode = false;
						scanBeforeConnectCounter = 0;

						updateNormalVarsToIdleDisconnected();
					}
					// Works out the same connect or idle decision again for analytics timing.
					updateMachineStateForFireBaseEvent();
				}




				if (normalModeModeWork == "scanBLEStart")
				{
					// A passive scan starts only when none is running and at least 6 s have passed
					// since the last one ended. If one is already running, the loop just moves on
					// to monitoring it.
					if (!bluetoothLEManager.IsScanning)
					{
						if (DateTime.Now - normalLastScanTimeEnd >= TimeSpan.FromMilliseconds(6000))
						{
							//pełne skanowanie
							//długie skanowanie, które może znaleźć scan records
							String[] requiredServices = null;
							// In the background the scan is limited to two service UUIDs. In the
							// foreground it takes no filter.
							if (backgroundModeApp)
							{
								requiredServices = new String[]
												{"88888888-0000-1000-8000-00805F9B34FB", "00008888-0000-1000-8000-00805F9B34FB"};
							}
							// Both branches of the ternary give a 10 s scan.
							bluetoothLEManager.BeginScanningForDevices(backgroundModeApp ? 10000 : 10000, true, false, true, requiredServices);

							normalModeModeWork = "scanBLEMonitor";
						}
					}
					else
					{
						normalModeModeWork = "scanBLEMonitor";
					}
				}

				if (normalModeModeWork == "scanBLEMonitor")
				{
					// The foreground always connects, so a passive scan is dropped and planning
					// runs again.
					if (!backgroundModeApp)
					{
						bluetoothLEManager.StopScanningForDevices();
						normalModeModeWork = "initRetryComm";
					}
					else if (forceConnectUpdateStateConfOneLoop || IsForceLockFlashPerformTimeoutDoForceConnection() || IsForceConnectUpdateStateConfOneLoopPingForBGWork() || IsForceLockLatencyPerformTimeoutDoForceConnection())
					{
						bluetoothLEManager.StopScanningForDevices();
						normalModeModeWork = "initRetryComm";
					}
					else
					{
						// Looks for a new cry in the bound device's live advertisement while the
						// scan runs. If one is found, the loop stops scanning and ends at once
						// instead of waiting for the scan timeout.
						List<BluetoothDevice> dl = bluetoothLEManager.DiscoveredDevices;
						Dictionary<string, BrivoMex.Lib.BluetoothLEManager.ScanRecordsObject> dr = bluetoothLEManager.DiscoveredDevicesResults;
						foreach (BluetoothDevice d in dl)
						{
							if (d.Address == deviceAddressToBindTo)
							{
                                BrivoMex.Lib.BluetoothLEManager.ScanRecordsObject sc = dr[d.Address];

								try
								{
									if (sc.scanRecord != null)
									{
										// The modern record is searched under two manufacturer ids
										// in turn. Byte 0 holds flags with bit 2 as the cycle
										// flag, and byte 1 holds the cry counter.
										byte[] dataManufacturer = null;
										if (dataManufacturer == null)
											dataManufacturer = sc.scanRecord.GetManufacturerSpecificData(52480);
										if (dataManufacturer == null)
											dataManufacturer = sc.scanRecord.GetManufacturerSpecificData(89);
										if (dataManufacturer != null)
										{
											Byte ba0 = dataManufacturer[0];
											Byte ba9 = dataManufacturer[1];
											// This local shadows the field, so monitoring only
											// decides whether to stop early and changes no stored
											// state.
											bool cyckleActive = (ba0 & 4) > 0;
											Byte ba1 = dataManufacturer[2];
											int cryDetectedCounter = ba9;


											if (cyckleActive && cryDetectedCounter != cryDetectedCounterLast)
											{
												bluetoothLEManager.StopScanningForDevices();
												normalModeModeWork = "scanBLEEnd";
											}
										}
									}
									// The raw legacy record is a chain of structures: a length
									// byte, a type byte, then length-1 data bytes. Example: 3,
									// 0xFF, a, b gives length 3, type 0xFF, data a, b, and the
									// next structure starts at index 4.
									if (sc.scanRecordOld != null)
									{
										int i = 0;
										do
										{
											int length = sc.scanRecordOld[i] & 0xFF;
											int type = sc.scanRecordOld[i + 1] & 0xFF;


											// A zero length marks the end of data.
											if (length == 0) break;

											// In legacy data the 2-byte manufacturer id comes
											// first, so the flags sit at bytes[2] and the counter
											// at bytes[3].
											byte[] bytes = new byte[length - 1];
											Buffer.BlockCopy(sc.scanRecordOld, i + 1 + 1, bytes, 0, length - 1);


											if (type == 0xFF) //Manufacturer Specific Data flag
											{
												Byte ba0 = bytes[2];
												Byte ba9 = bytes[3];
												bool cyckleActive = (ba0 & 4) > 0;
												Byte ba1 = bytes[4];
												int cryDetectedCounter = ba9;

												if (cyckleActive && cryDetectedCounter != cryDetectedCounterLast)
												{
													bluetoothLEManager.StopScanningForDevices();
													normalModeModeWork = "scanBLEEnd";
												}
											}

											// Each step moves past the length byte plus length
											// bytes.
											i += length + 1;
										} while (i < sc.scanRecordOld.Length);
									}
								}
								catch (Exception)
								{

								}
							}
							// Every discovered device, not just the bound one, is passed to the
							// scan manager.
							CheckBytesWithScanManager(bluetoothLEManager.DiscoveredDevicesResults, d, true);
						}
					}

				}
				// Reached from the scan-timeout callback while not connected, or from an early
				// stop in monitoring. It parses the bound device's data into the stored flags and
				// timestamps, applies the loss and difference rules, then goes back to scanning or
				// planning.
				if (normalModeModeWork == "scanBLEEnd")
				{
					// Only advertisement data from the bound device sets this flag.
					bool dataFound = false;
					List<BluetoothDevice> dl = bluetoothLEManager.DiscoveredDevices;
					Dictionary<string, BrivoMex.Lib.BluetoothLEManager.ScanRecordsObject> dr = bluetoothLEManager.DiscoveredDevicesResults;
					foreach (BluetoothDevice d in dl)
					{
						if (d.Address == deviceAddressToBindTo)
						{


							BrivoMex.Lib.BluetoothLEManager.ScanRecordsObject sc = dr[d.Address];
							try
							{
								if (sc.scanRecord != null)
								{
									byte[] dataManufacturer = null;
									if (dataManufacturer == null)
										dataManufacturer = sc.scanRecord.GetManufacturerSpecificData(52480);
									if (dataManufacturer == null)
										dataManufacturer = sc.scanRecord.GetManufacturerSpecificData(89);


									if (dataManufacturer != null)
									{
										dataFound = true;
										Byte ba0 = dataManufacturer[0];
										Byte ba9 = dataManufacturer[1];
										cyckleActive = (ba0 & 4) > 0;
										cyckleActiveNianiaActive = (ba0 & 8) > 0;
										Byte ba1 = dataManufacturer[2];
										// Finding data counts as seeing the device, which restarts
										// the 30 s and 60 s loss limits.
										lastTimeStampOfScanConnectedDeviceSee = DateTime.Now;


										int cryDetectedCounter = ba9;

										if (cyckleActive && cryDetectedCounter != cryDetectedCounterLast)
										{
											isCzujnikSnuTriggeredState = true;
										}
										else
										{
											isCzujnikSnuTriggeredState = false;
										}
										cryDetectedCounterLast = cryDetectedCounter;

										// The first data after a reset or loss only takes the
										// counter as a baseline. It never reports a cry.
										if (forceInitStateFromScanDevice)
										{
											forceInitStateFromScanDevice = false;
											isCzujnikSnuTriggeredState = false;
										}

									}
								}

								if (sc.scanRecordOld != null)
								{
									int i = 0;
									do
									{
										int length = sc.scanRecordOld[i] & 0xFF;
										int type = sc.scanRecordOld[i + 1] & 0xFF;



										if (length == 0) break;

										byte[] bytes = new byte[length - 1];
										Buffer.BlockCopy(sc.scanRecordOld, i + 1 + 1, bytes, 0, length - 1);

										if (type == 0xFF) //Manufacturer Specific Data flag
										{

											dataFound = true;
											Byte ba0 = bytes[2];
											Byte ba9 = bytes[3];
											cyckleActive = (ba0 & 4) > 0;
											cyckleActiveNianiaActive = (ba0 & 8) > 0;
											Byte ba1 = bytes[4];
											lastTimeStampOfScanConnectedDeviceSee = DateTime.Now;
											int cryDetectedCounter = ba9;

											if (cyckleActive && cryDetectedCounter != cryDetectedCounterLast)
											{
												isCzujnikSnuTriggeredState = true;
											}
											else
											{
												isCzujnikSnuTriggeredState = false;
											}
											cryDetectedCounterLast = cryDetectedCounter;

											if (forceInitStateFromScanDevice)
											{
												forceInitStateFromScanDevice = false;
												isCzujnikSnuTriggeredState = false;
											}
										}

										i += length + 1;
									} while (i < sc.scanRecordOld.Length);
								}
							}
							catch (Exception)
							{
							}
							CheckBytesWithScanManager(bluetoothLEManager.DiscoveredDevicesResults, d, true);
						}

					}

                    // The rules below apply only while monitoring is on. A pass that found data
                    // has just set the timestamp, so it never reaches the 60 s loss branch.
                    if (mainConf.alarmOnOffConf || mainConf.nianiaOnOffConf)
                    {
                        if (mainConf.szumOnOffConf)
                        {

                            // Asks for a connection ping once per 4-minute period, even while
                            // advertisements are arriving.
                            if (DateTime.Now - lastTimeStampOfScanIntervalConnectLoop >= TimeSpan.FromMinutes(4d))
                            {
                                lastTimeStampOfScanIntervalConnectLoop = DateTime.Now;
                                SetForceConnectUpdateStateConfOneLoopPingForBGWorkActivate();
                            }

                            // Both loss checks run on every pass with the same timestamp. Once 60
                            // s have passed, the 30 s check also asks for a ping again on each
                            // pass.
                            if (DateTime.Now - lastTimeStampOfScanConnectedDeviceSee >= TimeSpan.FromMilliseconds(30000d))
                            { //PAROWKA UTRACONA PO 30sekundach
                                SetForceConnectUpdateStateConfOneLoopPingForBGWorkActivate();
                            }
                            // After 60 s without data, the device is marked lost and the next data
                            // becomes a baseline. One no-comm event fires, unless the no-comm
                            // latch is already set.
                            if (DateTime.Now - lastTimeStampOfScanConnectedDeviceSee >= TimeSpan.FromMilliseconds(60000d))
                            { //PAROWKA UTRACONA PO 60sekundach
                                isConnectedToDeviceStateScanMode = false;
                                forceInitStateFromScanDevice = true;
                                if (readyToSygnalizeNewEventAlarmCryNoComm)
                                {
                                    readyToSygnalizeNewEventAlarmCryNoComm = false;
                                    if (!onChangeFromDeviceNoComm)
                                    {
                                        EventDeviceCommDo(this, new DeviceCommEventArgs("onChangeFromDeviceNoComm", mainConf));
                                        onChangeFromDeviceNoComm = true;
                                    }
                                }
                            }
                            else
                            {
                                // The device's own flags win. If its cycle is off, szum is turned
                                // off in mainConf. If it is on but the niania bit differs, niania
                                // follows the device. Either case reports
                                // onDifferentConfingBetweenDevices.
                                if (dataFound)
                                {
                                    isConnectedToDeviceStateScanMode = true;
                                    readyToSygnalizeNewEventAlarmCryNoComm = true;
                                    if (onChangeFromDeviceNoComm)
                                    {

                                        // szumOnOffConf is set to the cycle bit before the return
                                        // event fires.
                                        mainConf.szumOnOffConf = cyckleActive;
                                        EventDeviceCommDo.Invoke(this, new DeviceCommEventArgs("onChangeFromDeviceReturnComm", cyckleActive));
                                        onChangeFromDeviceNoComm = false;

                                        // Event and niania handling match the no-outage branch
                                        // below.
                                        if (!cyckleActive)
                                        {
                                            mainConf.szumOnOffConf = cyckleActive;
                                            EventDeviceCommDo(this, new DeviceCommEventArgs("onDifferentConfingBetweenDevices", null));
                                        }
                                        else if (mainConf.nianiaOnOffConf != cyckleActiveNianiaActive)
                                        {

                                            mainConf.nianiaOnOffConf = cyckleActiveNianiaActive;
                                            EventDeviceCommDo(this, new DeviceCommEventArgs("onDifferentConfingBetweenDevices", null));
                                        }

                                    }
                                    else
                                    {
                                        if (!cyckleActive)
                                        {
                                            mainConf.szumOnOffConf = cyckleActive;
                                            EventDeviceCommDo(this, new DeviceCommEventArgs("onDifferentConfingBetweenDevices", null));
                                        }
                                        else if (mainConf.nianiaOnOffConf != cyckleActiveNianiaActive)
                                        {

                                            mainConf.nianiaOnOffConf = cyckleActiveNianiaActive;
                                            EventDeviceCommDo(this, new DeviceCommEventArgs("onDifferentConfingBetweenDevices", null));
                                        }

                                    }
                                }
                            }
                        }
                    }

                    // A cry edge raises the alarm event at most once per 60 s, and only while
                    // monitoring is on.
                    if (isCzujnikSnuTriggeredState)
                    {
                        if (mainConf.alarmOnOffConf || mainConf.nianiaOnOffConf)
                        {
                            if (mainConf.szumOnOffConf)
                            {
                                // Example: detections 20 s apart produce one event. A detection 61
                                // s after the last event fires again.
                                if (DateTime.Now - lastTimeCryDetected >= TimeSpan.FromMilliseconds(60000))
                                {
                                    lastTimeCryDetected = DateTime.Now;
                                    EventDeviceCommDo(this, new DeviceCommEventArgs("onChangeFromDeviceCryDetectedAlarmOnAndNianiaOn", mainConf));
                                }
                            }
                        }
                    }

                    // The background keeps scanning passively, while the foreground returns to
                    // planning. Any force condition overrides this and sends the loop to planning,
                    // which then chooses to connect.
                    if (backgroundModeApp)
					{
						normalModeModeWork = "scanBLEStart";
					}
					else
					{
						normalModeModeWork = "initRetryComm";
					}

					if (forceConnectUpdateStateConfOneLoop || IsForceLockFlashPerformTimeoutDoForceConnection() || IsForceConnectUpdateStateConfOneLoopPingForBGWork() || IsForceLockLatencyPerformTimeoutDoForceConnection())
					{
						normalModeModeWork = "initRetryComm";
					}
				}

				//PAROWA
				if (normalModeModeWork == "normalLogicStart")
				{
					normalModeModeWork = "normalLogicMonitor";
				}
				// Monitoring starts an attempt when idle, handles the timeout, reacts to a
				// completed connection, and leaves the connect path on error or once no force
				// condition holds in the background.
				if (normalModeModeWork == "normalLogicMonitor")
				{
					// A new attempt needs an idle record with no error, and must not be inside the
					// 30 s wait set by Disconnect.
					if (!deviceBindRecord.processing && !deviceBindRecord.errorCommFlag && !waitForOtherPhoneConnecting)
					{
                        // Except during a ping, a short scan gets a fresh BluetoothDevice for the
                        // bound address. The discovery callback asks for the scan to stop as soon
                        // as that address appears, and the wait is capped at 5 s.
                        if (!IsForceConnectUpdateStateConfOneLoopPingForBGWork())
                        {
						// The discovery callback reads this flag, which is set only around this
						// scan.
						cancelScanBleOnFindDeviceAddressToBindTo = true;
						bluetoothLEManager.BeginScanningForDevices(240000, true, true, true);
                        bluetoothLEManager.WaitAndStopScanningForDevices(5000);
						cancelScanBleOnFindDeviceAddressToBindTo = false;

						foreach (BluetoothDevice d in bluetoothLEManager.DiscoveredDevices)
						{

							CheckBytesWithScanManager(bluetoothLEManager.DiscoveredDevicesResults, d, true);

							if (d.Address == deviceAddressToBindTo)
							{
								deviceBindRecord = new DeviceBindRecord(d);
							}
						}
                        }
						// Counts this attempt against the ping budget.
						SetForceConnectUpdateStateConfOneLoopPingForBGWorkRequestConnection();

						// Moves the timeout index on. After a successful comm pass resets it to 0,
						// this first attempt gets index 1 and a 15 s timeout. Later failed
						// attempts then alternate 10 s and 15 s.
						RequestConnectTimeoutTableConnectionCheckTmp();

						// These fields are set after any record swap above, so they describe the
						// record that is being connected.
						deviceBindRecord.processing = true;
						deviceBindRecord.connected = false;
						deviceBindRecord.connectedComplete = false;
						deviceBindRecord.connectProccessStart = DateTime.Now;
						deviceBindRecord.errorCommFlag = false;
						// Snapshot used by CheckAndShowConfigDifferences after the first sync.
						lastConfig = new MainCoreConf();
						lastConfig.Copy(mainConf);
                        if (ScanBleManager.Log != null){

                            ScanBleManager.Log.WriteLog("try to connect");
                            ScanBleManager.Log.WriteLog("ConnectToDevice :  deviceBindRecord.processing: " + deviceBindRecord.processing
                                                        + "deviceBindRecord.errorCommFlag: " + deviceBindRecord.errorCommFlag
                                                        + "waitForOtherPhoneConnecting: " + waitForOtherPhoneConnecting);
                        }
						// Completion is reported by the service-discovered callback, which sets
						// connectedComplete. A disconnect comes through the disconnect callback.
						bluetoothLEManager.ConnectToDevice(deviceBindRecord.device, true);
					}





					// Example: an attempt started at t with a 15 s timeout. If services are not
					// discovered by t+15 s, the device is disconnected and the record is marked
					// failed.
					if (!deviceBindRecord.connectedComplete)
					{
						// Setting errorCommFlag sends the loop to normalLogicEnd in this same
						// pass.
						if (DateTime.Now - deviceBindRecord.connectProccessStart >= TimeSpan.FromMilliseconds(GetTimeoutTableConnectionCheckTmp()))
						{
							if (_scanBleManager != null)
							{
								_scanBleManager.IsConnecting = false;
							}
							bluetoothLEManager.DisconnectDeviceWait(deviceBindRecord.device, true);

							deviceBindRecord.processing = false;
							deviceBindRecord.connected = false;
							deviceBindRecord.connectedComplete = false;
							deviceBindRecord.connectProccessStart = DateTime.Now;
							deviceBindRecord.errorCommFlag = true;

						}
					}
					// Three branches. A ping only records success and exchanges no data. The first
					// connection of a session runs the full sync and checks configuration
					// differences. Later passes run a regular sync. NormalHandleRequestComm blocks
					// the loop for its GATT calls, and for a flash with its waits.
					if (deviceBindRecord.connectedComplete)
					{
                        // Cancelling with true marks the ping as successful.
                        if (IsForceConnectUpdateStateConfOneLoopPingForBGWork())
                        {
							updateConnectionStateForFireBaseEventSuccess();
							SetForceConnectUpdateStateConfOneLoopPingForBGWorkCancel(true);
                            lastTimeStampOfScanConnectedDeviceSee = DateTime.Now;
                        }
						else if (firstActionAfterConnectSeq)
						{
							// These comm runs are synchronous and may set errorCommFlag, which the
							// check below acts on in the same pass.
							stateConnectionFlagVState = "nocomm";
							updateConnectionStateForFireBaseEventSuccess();
							SetForceConnectUpdateStateConfOneLoopPingForBGWorkCancel(true);
							lastTimeStampOfScanConnectedDeviceSee = DateTime.Now;
							NormalHandleRequestComm(true);
							if (forceConnectUpdateStateConfOneLoop)
							{
								forceConnectUpdateStateConfOneLoop = false;
							}
							// Runs after the sync has written device values into mainConf.
							CheckAndShowConfigDifferences();
							firstActionAfterConnectSeq = false;
						}
						else
						{
							SetForceConnectUpdateStateConfOneLoopPingForBGWorkCancel(true);
                            lastTimeStampOfScanConnectedDeviceSee = DateTime.Now;
                            NormalHandleRequestComm(false);

							if (forceConnectUpdateStateConfOneLoop)
							{
								forceConnectUpdateStateConfOneLoop = false;
							}
							firstActionAfterConnectSeq = false;
						}
					}

					// Any failure, timeout or disconnect ends this attempt.
					if (deviceBindRecord.errorCommFlag)
					{
						normalModeModeWork = "normalLogicEnd";
					}

					// In the background the connection is held only while a force condition holds.
					// Once none does, it is dropped right after this pass's sync. In the
					// foreground it stays, and a sync runs on every pass.
					if (backgroundModeApp && !forceConnectUpdateStateConfOneLoop && !IsForceLockFlashPerformTimeoutDoForceConnection() && !IsForceConnectUpdateStateConfOneLoopPingForBGWork() && !IsForceLockLatencyPerformTimeoutDoForceConnection())
					{
						normalModeModeWork = "normalLogicEnd";
					}
				}
				// Drops every connection and resets the mirrored state before planning runs again.
				if (normalModeModeWork == "normalLogicEnd")
				{
					bluetoothLEManager.DisconnectAllClearAllWait();
					normalModeModeWork = "initRetryComm";
					updateNormalVarsToIdleDisconnected();
				}

				// Consumed at the end of every normal pass, whether or not a connection wrote the
				// sensitivity in this pass.
				if (SensitivenessChanged)
				{
					SensitivenessChanged = false;
				}
			}
		}


		/// <summary>
		/// Resets only the connection text flag.
		/// </summary>
		public void updateNormalVarsToIdleDisconnectedF()
		{
			stateConnectionFlagVState = "startcomm"; //przerzucamy powtornie pętle szukania połaczenia

		}

		/// <summary>
		/// Mirrors go back to disconnected values, flash state goes to idle, and the first-sync
		/// flags are armed again.
		/// </summary>
		public void updateNormalVarsToIdleDisconnected()
		{
			isConnectedToDeviceState = false;
			confAndStateReadedFromDeviceState = false;

			isDevicePairingState = false;
			isSzumOnState = false;
			isSzumOnCyckleState = false;
			isCzujnikSnuTriggeredState = false;
			audioTimeLeftState = 0;
			audioTimeLeftCyckleState = 0;
			batteryStateState = "critical";

			flashPerformingFlash = false;
			flashStateFlag = "idle";

			// The next completed connection runs the first-connect branch again.
			firstActionAfterConnectSeq = true;

			forceUpdateConfAndStateFromDevice = false;
		}


		/// <summary>
		/// Stays within 0 to 9. A successful comm pass resets it, and each attempt moves it on.
		/// </summary>
		private volatile int timeoutTableConnectionCheckTmpIndex = 0;
		public void ResetTimeoutTableConnectionCheckTmp()
		{
			timeoutTableConnectionCheckTmpIndex = 0;
		}
		public void RequestConnectTimeoutTableConnectionCheckTmp()
		{
			timeoutTableConnectionCheckTmpIndex++;
			// Example: 9 plus 1 wraps to 0.
			timeoutTableConnectionCheckTmpIndex = timeoutTableConnectionCheckTmpIndex % 10;
		}
		/// <summary>
		/// Even indexes give 10000 ms and odd indexes 15000 ms.
		/// </summary>
		public int GetTimeoutTableConnectionCheckTmp()
		{
			int[] timeoutTableConnectionCheckTmp = { 10000, 15000, 10000, 15000, 10000, 15000, 10000, 15000, 10000, 15000 };
			return timeoutTableConnectionCheckTmp[timeoutTableConnectionCheckTmpIndex];
		}

		private bool ShouldShowRestartBluetoothDialog()
		{
			return false;
		}

		private DateTime startConnectState = DateTime.MinValue;

		/// <summary>
		/// Logs seconds since the connect decision began. It marks success so the later return to
		/// idle logs no failure.
		/// </summary>
		public void updateConnectionStateForFireBaseEventSuccess()
		{
			int tm = (int)(DateTime.Now - startConnectState).TotalSeconds;
			FirebaseAnalyticsHelper.LogEvent("device_connect_connection_ok", "connection_time", tm,
											BrivoMex.Lib.ToolsHelper.GetDeviceName());
			prevConnectStateSScuccess = true;
		}

		/// <summary>
		/// Last decision from updateMachineStateForFireBaseEvent, either "idle" or "connect".
		/// </summary>
		private volatile string prevConnectState = "idle";

		private volatile bool prevConnectStateSScuccess = false;

		private DateTime forceLockConnectLatencyPerformActionTimeout = DateTime.MinValue;
		/// <summary>
		/// Length in hours of the background latency window.
		/// </summary>
		private readonly double CONNECTION_TIME = 24;
        /// <summary>
        /// Milliseconds that Disconnect blocks new connection attempts.
        /// </summary>
        private readonly int RECONNECT_DELAY = 30000;

        /// <summary>
        /// Lets the next evaluation register a fresh idle-to-connect change.
        /// </summary>
        public void updateConnectionStateForFireBaseEventEnterNormal()
		{
			prevConnectState = "idle";
		}

		/// <summary>
		/// Repeats the planning decision from NormalHandleLoop as the text "connect" or "idle", and
		/// logs only the changes. Example: the decision becomes "connect" at t. If it returns to
		/// "idle" 12 s later without a success, a failure event with 12 is logged.
		/// </summary>
		public void updateMachineStateForFireBaseEvent()
		{
			string currentConnectState = "idle";
			if (bluetoothLEManager.IsBluetoothEnabled())
			{
				if (deviceAddressToBindTo != null)
				{
					if (backgroundModeApp && (mainConf.alarmOnOffConf || mainConf.nianiaOnOffConf) && mainConf.szumOnOffConf)
					{
						if (forceConnectUpdateStateConfOneLoop || IsForceLockFlashPerformTimeoutDoForceConnection() || IsForceConnectUpdateStateConfOneLoopPingForBGWork() || IsForceLockLatencyPerformTimeoutDoForceConnection())
						{
							currentConnectState = "connect";
						}
						else
						{
							currentConnectState = "idle";
						}
					}
					else if (backgroundModeApp)
					{
						if (forceConnectUpdateStateConfOneLoop || IsForceLockFlashPerformTimeoutDoForceConnection() || IsForceConnectUpdateStateConfOneLoopPingForBGWork() || IsForceLockLatencyPerformTimeoutDoForceConnection())
						{
							currentConnectState = "connect";
						}
						else
						{
							currentConnectState = "idle";
						}
					}
					else
					{
						currentConnectState = "connect";
					}
				}
				else
				{
					currentConnectState = "idle";
				}
			}
			else
			{
				currentConnectState = "idle";
			}
			// Repeated identical decisions log nothing.
			if (prevConnectState != currentConnectState)
			{
				if (currentConnectState == "connect")
				{
					prevConnectStateSScuccess = false;
					startConnectState = DateTime.Now;
				}
				else
				{
					// A failure is logged only when no success was recorded since the connect
					// decision began.
					if (!prevConnectStateSScuccess)
					{
						int tm = (int)(DateTime.Now - startConnectState).TotalSeconds;
						FirebaseAnalyticsHelper.LogEvent("device_connect_connection_fail", "connection_time", tm,
													   BrivoMex.Lib.ToolsHelper.GetDeviceName());
					}
				}
				prevConnectState = currentConnectState;
			}
		}



		public bool IsForceConnectUpdateStateConfOneLoopPingForBGWorkSuccess()
		{
			return forceConnectUpdateStateConfOneLoopPingForBGWorkSuccess;
		}
		/// <summary>
		/// Active only while the flag is set and the attempt count is at most 1.
		/// </summary>
		public bool IsForceConnectUpdateStateConfOneLoopPingForBGWork()
		{
			return forceConnectUpdateStateConfOneLoopPingForBGWork && (forceConnectUpdateStateConfOneLoopPingForBGWorkC <= 1);
		}
		/// <summary>
		/// Restarts the budget and clears any earlier success.
		/// </summary>
		public void SetForceConnectUpdateStateConfOneLoopPingForBGWorkActivate()
		{
			forceConnectUpdateStateConfOneLoopPingForBGWork = true;
			forceConnectUpdateStateConfOneLoopPingForBGWorkC = 0;
			forceConnectUpdateStateConfOneLoopPingForBGWorkSuccess = false;
		}
		/// <summary>
		/// The argument records whether the ping ended by a completed connection.
		/// </summary>
		public void SetForceConnectUpdateStateConfOneLoopPingForBGWorkCancel(bool s)
		{
			forceConnectUpdateStateConfOneLoopPingForBGWork = false;
			forceConnectUpdateStateConfOneLoopPingForBGWorkC = 0;
			forceConnectUpdateStateConfOneLoopPingForBGWorkSuccess = s;
		}
		/// <summary>
		/// Does nothing when no ping is active.
		/// </summary>
		public void SetForceConnectUpdateStateConfOneLoopPingForBGWorkRequestConnection()
		{
			if (forceConnectUpdateStateConfOneLoopPingForBGWork)
			{
				forceConnectUpdateStateConfOneLoopPingForBGWorkC++;
				// The second counted attempt clears the ping without success.
				if (forceConnectUpdateStateConfOneLoopPingForBGWorkC > 1)
				{
					forceConnectUpdateStateConfOneLoopPingForBGWork = false;
					forceConnectUpdateStateConfOneLoopPingForBGWorkC = 0;
					forceConnectUpdateStateConfOneLoopPingForBGWorkSuccess = false;
				}
			}
		}

		/// <summary>
		/// Set only around the pre-connect scan in normalLogicMonitor.
		/// </summary>
		private volatile bool cancelScanBleOnFindDeviceAddressToBindTo = false;

		/// <summary>
		/// True for 24 hours after the window start. A MinValue start, used in the foreground or
		/// after Disconnect, gives a huge elapsed time, so it returns false.
		/// CheckBytesWithScanManager can restart the window.
		/// </summary>
		public bool IsForceLockLatencyPerformTimeoutDoForceConnection()
		{
			bool scanIfBgActive = (mainConf.alarmOnOffConf || mainConf.nianiaOnOffConf) && mainConf.szumOnOffConf;

			bool forceLockLatencyPerformFlag = true;
			// Every false result also sets selfDisconnected, which stops NoCommTask from raising
			// its event.
			if (DateTime.Now - forceLockConnectLatencyPerformActionTimeout >= TimeSpan.FromHours(CONNECTION_TIME))
			{
				selfDisconnected = true;
				forceLockLatencyPerformFlag = false;
			}


			if (ScanBleManager.Log != null)
			{
				ScanBleManager.Log.WriteLog($"IsForceLockLatencyPerformTimeoutDoForceConnection: {forceLockLatencyPerformFlag}");
			}

			return forceLockLatencyPerformFlag;

		}

		/// <summary>
		/// Only the first call starts the window, so going to the background again does not extend
		/// it.
		/// </summary>
		public void SetForceLockLatencyPerformDoActionActivateGoToBackground()
		{
			if (forceLockConnectLatencyPerformActionTimeout == DateTime.MinValue)
			{
				forceLockConnectLatencyPerformActionTimeout = DateTime.Now;
			}
		}
		/// <summary>
		/// MinValue makes the latency check false until the next time the app goes to the
		/// background.
		/// </summary>
		public void SetForceLockLatencyPerformDoActionCancelGoToForeground()
		{
			forceLockConnectLatencyPerformActionTimeout = DateTime.MinValue;
		}

		/// <summary>
		/// True while the flash flag is set and less than 60 minutes have passed since activation.
		/// After that it reads false even though the flag stays set.
		/// </summary>
		public bool IsForceLockFlashPerformTimeoutDoForceConnection()
		{
			bool forceLockFlashPerformFlag = this.forceLockFlashPerformFlag;
			// With no activation the start is MinValue, so this limit already counts as passed.
			if (DateTime.Now - forceLockFlashPerformActionTimeout >= TimeSpan.FromMinutes(60d))
			{
				forceLockFlashPerformFlag = false;
			}
			return forceLockFlashPerformFlag;
		}

		private volatile bool forceLockFlashPerformFlag = false;
		/// <summary>
		/// A repeated activation keeps the original start time.
		/// </summary>
		public void SetForceLockFlashPerformDoActionActivate()
		{
			forceLockFlashPerformFlag = true;
			if (forceLockFlashPerformActionTimeout == DateTime.MinValue)
			{
				forceLockFlashPerformActionTimeout = DateTime.Now;
			}
		}
		/// <summary>
		/// Also clears the start time, so the next activation starts a fresh 60 minutes.
		/// </summary>
		public void SetForceLockFlashPerformDoActionCancel()
		{
			forceLockFlashPerformFlag = false;
			forceLockFlashPerformActionTimeout = DateTime.MinValue;
		}
		private DateTime forceLockFlashPerformActionTimeout = DateTime.MinValue;

		/// <summary>
		/// "flash" while an upload runs, "idle" otherwise.
		/// </summary>
		private volatile string flashStateFlag = "idle";
		/// <summary>
		/// Grows with every progress message. This class never clears it.
		/// </summary>
		private volatile List<Dictionary<string, object>> flashGetInfoListData = new List<Dictionary<string, object>>();


		public string GetFlashStateFlag()
		{
			return flashStateFlag;
		}

		public List<Dictionary<string, object>> GetFlashGetInfoListData()
		{
			return flashGetInfoListData;
		}


		private volatile int flashPerformingFlashID = 0;
		private volatile bool flashPerformingFlash = false;

		/// <summary>
		/// Each entry gets a rising id, the text, a timestamp and the progress value.
		/// </summary>
		public void AddFlashStringMsg(string msg, int progress)
		{
			flashPerformingFlashID++;
			Dictionary<string, object> d = new Dictionary<string, object>();
			d["id"] = flashPerformingFlashID;
			d["text"] = msg;
			d["tmstmp"] = DateTime.Now;

			d["progress"] = progress;


			flashGetInfoListData.Add(d);
		}



		//devinfo


		private string currentDeviceConnectedVersion = null;
		/// <summary>
		/// Both come from the device info read on the first sync of a session. The version is
		/// compared against the threshold that decides whether sensitivity is read and written.
		/// </summary>
		private string currentDeviceConnectedDevid = null;

		/// <summary>
		/// These three tables run in parallel, one column per sensitivity level 1 to 5, read at
		/// index level minus 1. Example: level 4 uses index 3, which gives 50, 3 and 1. Reading
		/// back, a matching triplet gives the level.
		/// </summary>
		private volatile int[] czujnikSnuSensitivyMapT1 = { 30, 30, 30, 3, 7 }; //5 ust
		private volatile int[] czujnikSnuSensitivyMapT2 = { 7, 5, 5, 1, 1 }; //5 ust
		private volatile int[] czujnikSnuSensitivyMap = { 5, 10, 3, 50, 10 }; //5 ust


		/// <summary>
		/// Logs only while a flash was requested.
		/// </summary>
		private void LogFlashEvent(FlashEvent flashEvent)
		{
			if (shouldFlashDevice)
			{
                FirebaseAnalyticsHelper.LogFlashEvent(flashEvent, PairedDeviceAddress);
            }
		}

		/// <summary>
		/// The four hex characters at offset 8 of the device info choose one of two upload
		/// procedures. The first 8 characters are the version and the next 8 the device id. A
		/// finished upload also sets errorCommFlag, so the result is false and the loop reconnects.
		/// </summary>
		protected bool NormalHandleRequestCommFlash()
		{
            ResetTimeoutTableConnectionCheckTmp();


			DeviceCommProtocol deviceCommProtocol = new DeviceCommProtocol(bluetoothLEManager, deviceBindRecord.device);
			DeviceCommProtocolBoot deviceCommProtocolBoot = new DeviceCommProtocolBoot(bluetoothLEManager, deviceBindRecord.device);

			// A null read marks the attempt failed and skips all flash work.
			byte[] deviceBytes = deviceCommProtocol.ReadDeviceInfo();
			if (deviceBytes != null)
			{
				isConnectedToDeviceState = true;
				lastTimeStampOfConnectedDeviceSee = DateTime.Now;

				// Hex text of the info bytes, upper-cased so the comparisons below ignore case.
				string dt = BrivoMex.Lib.ToolsHelper.ByteArrayToString(deviceBytes).ToUpper();

				// Two asset files describe each procedure. The text file holds comma-separated
				// accepted device ids, a space, then the newest version. The binary file is the
				// image.
				if (dt.Substring(8, 4) == "0052")
				{
                    string currentVersion = dt.Substring(0, 8).ToUpper();
                    string devID = dt.Substring(8, 8).ToUpper();
                    FirebaseAnalyticsHelper.LogEvent("device_type__" + currentVersion + "_" + devID, "version_type",
                         currentVersion + "_" + devID);


					string[] zp = BrivoMex.Lib.ToolsHelper.ReadStreamToString(Android.App.Application.Context.Assets.Open("bin/deviceflash-picc.bin.enc.txt")).Split(" ".ToCharArray());
					string[] acceptDevicesId = zp[0].Split(",".ToCharArray());
					string newVersion = zp[1].ToUpper();
					// Mode probe with argument 0: below 0 is a failure, 1 is bootloader, 2 is
					// application.
					int modeDevice = deviceCommProtocolBoot.SwitchOrReadModeBootLoaderPICC(0);
					if (modeDevice < 0)
					{
						deviceBindRecord.errorCommFlag = true;
					}
					else
					{
						// In bootloader mode the upload runs for any accepted device id, whatever
						// its version.
						if (modeDevice == 1) //PICC TO BOOTLOADER
						{
							if (new Collection<string>(acceptDevicesId).Contains(devID))
							{
								flashPerformingFlash = true;
								flashStateFlag = "flash";
							}
						}
						else if (modeDevice == 2) //PICC MODE
						{
							// Uses string CompareTo on the 8-character versions. In application
							// mode the upload needs a newer file version and an accepted id.
							if (
								newVersion.CompareTo(currentVersion) > 0
								)
							{
								if (new Collection<string>(acceptDevicesId).Contains(devID))
								{
									flashPerformingFlash = true;
									flashStateFlag = "flash";
								}
							}
							else
							{
								shouldFlashDevice = false;
								MainViewActivity.Current.ShowFlashDialog(Resource.String.DialogFlashSzumSemeUpToDate);
                            }
						}

						// Starting the flash lock keeps background connections going while the
						// upload runs.
						if (flashPerformingFlash)
						{
							LogFlashEvent(FlashEvent.StartFlash);

							SetForceLockFlashPerformDoActionActivate();
							EventDeviceCommDo(this, new DeviceCommEventArgs("onChangeFromDevice", mainConf));
							AddFlashStringMsg("Current version: " + currentVersion, 0);
							AddFlashStringMsg("New version: " + newVersion, 1);
							AddFlashStringMsg("Checking current mode", 2);
							EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceFlashProccess", null));
							// The whole image is read into memory before the mode is probed again.
							byte[] zpx = BrivoMex.Lib.ToolsHelper.ReadStreamToByte(Android.App.Application.Context.Assets.Open("bin/deviceflash-picc.bin.enc"));
							bool performFlashC = true;
							bool hardError = false;
							int modeDeviceC = deviceCommProtocolBoot.SwitchOrReadModeBootLoaderPICC(0);
							if (modeDeviceC < 0)
							{
								AddFlashStringMsg("Failed to check mode", 3);
								EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceFlashProccess", null));
								performFlashC = false;
								deviceBindRecord.errorCommFlag = true;
							}
							else
							{
								AddFlashStringMsg("Checked current mode", 4);
								EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceFlashProccess", null));
								// From application mode the device is told to switch to
								// bootloader. Either result counts down 10 s and sets hardError,
								// which skips the report at the end and leaves recovery to the
								// reconnect.
								if (modeDeviceC == 2) //PICC MODE
								{
									AddFlashStringMsg("Switching to bootloader", 5);
									EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceFlashProccess", null));
									modeDeviceC = deviceCommProtocolBoot.SwitchOrReadModeBootLoaderPICC(1);
									if (modeDeviceC < 0)
									{
										// Progress values here run from 5 to 14 as sc counts down
										// from 10.
										for (int sc = 10; sc > 0; sc--)
										{
											AddFlashStringMsg("Waiting for device... " + sc + "s", 15 - sc);
											EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceFlashProccess", null));
											Thread.Sleep(1000);
										}
										hardError = true;
										performFlashC = false;
										deviceBindRecord.errorCommFlag = true;
									}
									else
									{
										for (int sc = 10; sc > 0; sc--)
										{
											AddFlashStringMsg("Waiting for device... " + sc + "s", 15 - sc);
											EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceFlashProccess", null));
											Thread.Sleep(1000);
										}
										hardError = true;
										performFlashC = false;
										deviceBindRecord.errorCommFlag = true;
									}
								}
								// The image is sent in 8-byte chunks, and the last one is padded
								// with zeros.
								if (modeDeviceC == 1) //BOOTLOADER
								{


									AddFlashStringMsg("Sending firmware", 6);
									AddFlashStringMsg("Uploaded: " + 0 + "%", 0);
									EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceFlashProccess", null));
									int lastProgress = 0;

									for (int tc = 0; tc < zpx.Length; tc += 8)
									{
										if (ContinueFlashing)
										{
											byte[] dataS = new byte[8];
											int realDataLength = Math.Min(8, zpx.Length - tc);
											Buffer.BlockCopy(zpx, tc, dataS, 0, realDataLength);
											// The total is rounded up to a multiple of 8. Example:
											// a 1001-byte image gives 126 chunks and 1008 bytes,
											// and the last chunk at offset 1000 carries 1 real
											// byte and 7 zeros.
											int yourAddressUpTo = ((int)(Math.Ceiling(zpx.Length / 8d) * 8d));

											if (!deviceCommProtocolBoot.PerformWriteDataFlashBootLoaderPICC(tc, yourAddressUpTo, dataS))
											{
												performFlashC = false;
												deviceBindRecord.errorCommFlag = true;
											}
											else
											{
												// Progress is checked every 256 bytes (32 chunks)
												// and reported only when the percent changes.
												// Example: offset 512 of 1024 gives 50.
												if (tc % 256 == 0)
												{
													int progress = (int)((tc * 1d / zpx.Length) * 100.0);
													if (progress != lastProgress)
													{
														AddFlashStringMsg("Uploaded: " + progress + "%", progress);
														EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceFlashProccess", null));
													}
													lastProgress = progress;
												}
											}

											// After the last chunk, the mode is probed again. A
											// device still in bootloader means failure, any other
											// answer means success, and both end the connection.
											if (tc == yourAddressUpTo - 8)
											{
												modeDeviceC = deviceCommProtocolBoot.SwitchOrReadModeBootLoaderPICC(0);
												// Example: with 1008 bytes rounded up, this runs at
												// offset 1000.
												if (modeDeviceC == 1)
												{
													performFlashC = false;
													deviceBindRecord.errorCommFlag = true;
												}
												else
												{
													performFlashC = true;
													deviceBindRecord.errorCommFlag = true;
												}
											}

											if (!performFlashC) break;
										}
										else
										{
											performFlashC = false;
											break;
										}
									}
								}
							}

							// On success, a 30 s countdown reports progress 70 to 99 before the
							// completion message at 100.
							if (!hardError)
							{
								if (performFlashC)
								{
									for (int sc = 30; sc > 0; sc--)
									{
										AddFlashStringMsg("Waiting for device... " + sc + "s", 100 - sc);
										EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceFlashProccess", null));
										Thread.Sleep(1000);
									}
									// Set even on success so the loop disconnects and reconnects
									// to the restarted device.
									deviceBindRecord.errorCommFlag = true;

									flashPerformingFlash = false;
									flashStateFlag = "idle";
									AddFlashStringMsg("Operation completed successfully", 100);
									EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceFlashProccess", null));

                                    LogFlashEvent(FlashEvent.FlashFinished);

                                    shouldFlashDevice = false;
								}
								else
								{
									deviceBindRecord.errorCommFlag = true;
									flashPerformingFlash = false;
									flashStateFlag = "idle";

									AddFlashStringMsg("Operation completed with error", 0);
									EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceFlashProccess", null));

                                    LogFlashEvent(FlashEvent.FlashError);

                                    shouldFlashDevice = false;
								}
							}
						}
					}

				}


				else if (dt.Substring(8, 4) == "0061")
				{

                    // The second procedure has no mode probing. It writes 12-byte chunks straight
                    // away and needs only a newer version and an accepted id.
                    string currentVersion = dt.Substring(0, 8).ToUpper();
                    string devID = dt.Substring(8, 8).ToUpper();
                    FirebaseAnalyticsHelper.LogEvent("device_type__" + currentVersion + "_" + devID, "version_type",
                         currentVersion + "_" + devID);

                    string[] zp = BrivoMex.Lib.ToolsHelper.ReadStreamToString(Android.App.Application.Context.Assets.Open("bin/deviceflash-nordic.bin.enc.txt")).Split(" ".ToCharArray());
					string[] acceptDevicesId = zp[0].Split(",".ToCharArray());
					string newVersion = zp[1].ToUpper();

					if (
						newVersion.CompareTo(currentVersion) > 0
						)
					{
						if (new Collection<string>(acceptDevicesId).Contains(devID))
						{
							flashPerformingFlash = true;
							flashStateFlag = "flash";
						}
					}
					else
					{
						shouldFlashDevice = false;
						MainViewActivity.Current.ShowFlashDialog(Resource.String.DialogFlashSzumSemeUpToDate);
					}

					if (flashPerformingFlash)
					{
						LogFlashEvent(FlashEvent.StartFlash);

						SetForceLockFlashPerformDoActionActivate();
						EventDeviceCommDo(this, new DeviceCommEventArgs("onChangeFromDevice", mainConf));
						AddFlashStringMsg("Current version: " + currentVersion, 0);
						AddFlashStringMsg("New version: " + newVersion, 1);
						AddFlashStringMsg("Sending firmware", 2);

						EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceFlashProccess", null));

						byte[] zpx = BrivoMex.Lib.ToolsHelper.ReadStreamToByte(Android.App.Application.Context.Assets.Open("bin/deviceflash-nordic.bin.enc"));
						bool performFlashC = true;


						AddFlashStringMsg("Uploaded: " + 0 + "%", 0);
						EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceFlashProccess", null));
						int lastProgress = 0;
						// Example: a 25-byte image rounds up to 36, so chunks start at offsets 0,
						// 12 and 24, and the last one holds 1 real byte.
						for (int tc = 0; tc < zpx.Length; tc += 12)
						{
							if (ContinueFlashing)
							{
								byte[] dataS = new byte[12];
								int realDataLength = Math.Min(12, zpx.Length - tc);
								Buffer.BlockCopy(zpx, tc, dataS, 0, realDataLength);
								int yourAddressUpTo = ((int)(Math.Ceiling(zpx.Length / 12d) * 12d));

								if (!deviceCommProtocolBoot.PerformWriteDataFlashBootLoaderNordic(tc, yourAddressUpTo, dataS))
								{
									performFlashC = false;
									break;
								}
								else
								{
									// Progress is checked every 288 bytes (24 chunks).
									if (tc % 288 == 0)
									{
										int progress = (int)((tc * 1d / zpx.Length) * 100.0);
										if (progress != lastProgress)
										{
											AddFlashStringMsg("Uploaded: " + progress + "%", progress);
											EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceFlashProccess", null));
										}
										lastProgress = progress;
									}
								}
							}
							else
							{
								performFlashC = false;
								break;
							}
						}
						// Success here means every chunk write returned true.
						if (performFlashC)
						{
							for (int sc = 30; sc > 0; sc--)
							{
								AddFlashStringMsg("Waiting for device... " + sc + "s", 100 - sc);
								EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceFlashProccess", null));
								Thread.Sleep(1000);
							}
							deviceBindRecord.errorCommFlag = true;

							flashPerformingFlash = false;
							flashStateFlag = "idle";

							AddFlashStringMsg("Operation completed successfully", 100);
							EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceFlashProccess", null));

                            LogFlashEvent(FlashEvent.FlashFinished);

                            shouldFlashDevice = false;
						}
						else
						{
							deviceBindRecord.errorCommFlag = true;

							flashPerformingFlash = false;
							flashStateFlag = "idle";


							AddFlashStringMsg("Operation completed with error", 0);
							EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceFlashProccess", null));

                            LogFlashEvent(FlashEvent.FlashError);

                            shouldFlashDevice = false;
						}
					}
				}
			}
			else
			{
				deviceBindRecord.errorCommFlag = true;
			}

			// Flash state always goes back to idle. The flash lock is released only when the pass
			// ends without errorCommFlag; otherwise it runs out by its 60-minute limit.
			flashPerformingFlash = false;
			flashStateFlag = "idle";

			if (!deviceBindRecord.errorCommFlag)
			{
				SetForceLockFlashPerformDoActionCancel();
			}
			return !deviceBindRecord.errorCommFlag;
		}


		/// <summary>
		/// Both conversions pass the value through unchanged.
		/// </summary>
		public int convertAppToDevCPS(int c)
		{
			return c;
		}

		public int convertDevToAppCPS(int c)
		{
			return c;
		}

		/// <summary>
		/// Set whenever the latency window check returns false, and cleared when services are
		/// discovered. While it is set, NoCommTask raises no event.
		/// </summary>
		private bool selfDisconnected = false;



		//#COMMWORKS
		protected void NormalHandleRequestComm(bool firstConnectSeq)

		{
			// The sync runs in this order: read state; on the first read, leave pair mode and read
			// device info; update the mirrors, handle pairing and flashing; read the configuration
			// and copy device changes into mainConf. It then writes app changes back. A failed
			// step sets errorCommFlag and returns before the prev_ snapshots at the end are
			// stored. A forced one-loop pass pushes the app's mode and configuration instead.
			ResetTimeoutTableConnectionCheckTmp();


			DeviceCommProtocol deviceCommProtocol = new DeviceCommProtocol(bluetoothLEManager, deviceBindRecord.device);

			DeviceCommProtocol.DeviceResponseRequest deviceResponseRequest = deviceCommProtocol.ReadDeviceState();
			// The full state JSON is kept for reference, while the four-field s1c is what detects
			// changes.
			string s1 = Newtonsoft.Json.JsonConvert.SerializeObject(deviceResponseRequest);
			Dictionary<String, Object> sa = new Dictionary<String, Object>();
			if (deviceResponseRequest != null)
			{
				sa["cryDetected"] = deviceResponseRequest.cryDetected;
				sa["cykleActive"] = deviceResponseRequest.cykleActive;
				sa["szumienieOn"] = deviceResponseRequest.szumienieOn;
				sa["szumienieOrCykleActive"] = deviceResponseRequest.szumienieOrCykleActive;
			}
			string s1c = Newtonsoft.Json.JsonConvert.SerializeObject(sa);

			if (deviceResponseRequest != null)
			{
				isConnectedToDeviceState = true;
				lastTimeStampOfConnectedDeviceSee = DateTime.Now;

				forceUpdateConfAndStateFromDevice = false;
				// Only the first successful read after an idle reset sets
				// forceUpdateConfAndStateFromDevice.
				if (!confAndStateReadedFromDeviceState)
				{
					forceUpdateConfAndStateFromDevice = true;
				}
				confAndStateReadedFromDeviceState = true;





				if (forceUpdateConfAndStateFromDevice)
				{
					// A device found in pair mode on the first read is told to leave it, and this
					// copy is updated to match.
					if (deviceResponseRequest.pairMode)
					{
						if (!deviceCommProtocol.PerformChangePairMode(false))
						{
							deviceBindRecord.errorCommFlag = true;
							return;
						}
						deviceResponseRequest.pairMode = false;
					}


					// Version and device id are read only on the first sync. Later passes reuse
					// them.
					byte[] v = deviceCommProtocol.ReadDeviceInfo();
					if (v == null)
					{
						deviceBindRecord.errorCommFlag = true;
						return;
					}
					string dt = BrivoMex.Lib.ToolsHelper.ByteArrayToString(v).ToUpper();

					currentDeviceConnectedVersion = dt.Substring(0, 8);
					currentDeviceConnectedDevid = dt.Substring(8, 8);
				}





				// The monitoring flag sent to the scan manager matches the normal loop's
				// monitoring rule.
				isDevicePairingState = deviceResponseRequest.pairMode;
				if (_scanBleManager != null)
				{
                    _scanBleManager.IsMonitoringModeOn = (mainConf.alarmOnOffConf || mainConf.nianiaOnOffConf) && mainConf.szumOnOffConf;
				}

                
				// A device still in pair mode on a later pass causes a disconnect and the 30 s
				// block on new attempts. The method still goes on with the steps below.
				if (deviceResponseRequest.pairMode)
				{
                    if (_lanteVexUserDialog != null && ScanBleManager.ShowDialogs)
					{
                        _lanteVexUserDialog.ShowDisconnectedWhenDeviceEnterPairState();
                    }
                    Disconnect();
				}






				if (shouldFlashDevice) //nowa procedura flasha
				{
					// The flash runs inside this sync while a FlashHelper time limit has not
					// passed. Its return value is not used here.
					if (FlashHelper.CheckFlashTimeElapsed())
					{
						shouldFlashDevice = false;
					}
					else NormalHandleRequestCommFlash();
				}

				isSzumOnState = deviceResponseRequest.szumienieOn;
				isSzumOnCyckleState = deviceResponseRequest.cykleActive;
				audioTimeLeftState = deviceResponseRequest.timeLeftSzumienie;
				audioTimeLeftCyckleState = deviceResponseRequest.timeLeftCyckle;
				// Battery levels outside 0 to 5 keep the previous text.
				if (deviceResponseRequest.batteryState == 0)
				{
					batteryStateState = "critical";
				}
				else if (deviceResponseRequest.batteryState == 1)
				{
					batteryStateState = "low";
				}
				else if (deviceResponseRequest.batteryState == 2)
				{
					batteryStateState = "medium";
				}
				else if (deviceResponseRequest.batteryState == 3)
				{
					batteryStateState = "highmedium";
				}
				else if (deviceResponseRequest.batteryState == 4)
				{
					batteryStateState = "high";
				}
				else if (deviceResponseRequest.batteryState == 5)
				{
					batteryStateState = "highhigh";
				}




				// A counter change means a new cry. On the first sync the change only sets the
				// baseline, as the check below shows.
				int cryDetectedCounter = deviceResponseRequest.cryDetected;
				if (cryDetectedCounter != cryDetectedCounterLast)
				{
					isCzujnikSnuTriggeredState = true;
				}
				else
				{
					isCzujnikSnuTriggeredState = false;
				}
				cryDetectedCounterLast = cryDetectedCounter;
				if (forceUpdateConfAndStateFromDevice)
				{
					isCzujnikSnuTriggeredState = false;
				}



				DeviceCommProtocol.DeviceResponseRequestCfg deviceResponseRequestCfg = deviceCommProtocol.ReadDeviceCfg();
				string s2 = Newtonsoft.Json.JsonConvert.SerializeObject(deviceResponseRequestCfg);
				DeviceCommProtocol.DeviceResponseRequestAddCfg deviceResponseRequestAddCfg = null;
				var oldDevice = false;
				// Ordinal order of the 8-character versions decides the newer firmware. On the
				// first sync the additional configuration is read and appended to s2. On later
				// passes oldDevice is set, which keeps the stored sensitivity levels below.
				if (currentDeviceConnectedVersion.CompareTo("02000004") >= 0)
				{
					if (forceUpdateConfAndStateFromDevice)
					{
						deviceResponseRequestAddCfg = deviceCommProtocol.ReadDeviceAddCfg2();
						if (deviceResponseRequestAddCfg == null)
						{
							deviceBindRecord.errorCommFlag = true;
							return;
						}
						if (s2 == null)
						{
							s2 = "-";
						}
						s2 = s2 + "/" + Newtonsoft.Json.JsonConvert.SerializeObject(deviceResponseRequestAddCfg);
					}
					else
					{
						oldDevice = true;
					}
				}
				if (deviceResponseRequestCfg != null)
				{

					// Device configuration is copied into mainConf when its JSON changed or on the
					// first sync. Saving the configuration counter first means this copy is not
					// echoed back by the write step below.
					if (s2 != prev_scfgFromDev || forceUpdateConfAndStateFromDevice)
					{
						prev_configurationChangeVersionState = mainConf.configurationChangeVersionState;
						mainConf.configurationReadedFromDeviceToStorageState = true;
						if (deviceResponseRequestAddCfg != null)
						{
							// Both levels default to 5. The loop keeps the last index whose
							// triplet matches, plus one. Example: 50, 3, 1 matches index 3, which
							// gives level 4. Without a match, the level stays 5.
							mainConf.alarmCzuloscValueSzumisConf = 5;
							mainConf.alarmCzuloscValueNianiaConf = 5;
							for (int sv = 0; sv < czujnikSnuSensitivyMap.Length; sv++)
							{
								if (deviceResponseRequestAddCfg.sensitiveSzumis == czujnikSnuSensitivyMap[sv] &&
									deviceResponseRequestAddCfg.sensitiveSzumisT1 == czujnikSnuSensitivyMapT1[sv] &&
									deviceResponseRequestAddCfg.sensitiveSzumisT2 == czujnikSnuSensitivyMapT2[sv]
									) { mainConf.alarmCzuloscValueSzumisConf = sv + 1; }
								if (deviceResponseRequestAddCfg.sensitiveNiania == czujnikSnuSensitivyMap[sv] &&
									deviceResponseRequestAddCfg.sensitiveNianiaT1 == czujnikSnuSensitivyMapT1[sv] &&
									deviceResponseRequestAddCfg.sensitiveNianiaT2 == czujnikSnuSensitivyMapT2[sv]
									) { mainConf.alarmCzuloscValueNianiaConf = sv + 1; }
							}

						}
						else
						{
							// Newer firmware without a fresh read resets the levels to 5, except
							// on passes flagged oldDevice.
							if (!oldDevice)
							{
								mainConf.alarmCzuloscValueSzumisConf = 5;
								mainConf.alarmCzuloscValueNianiaConf = 5;
							}
						}

						// Audio types 0 to 4 map to "audio1" to "audio5". Any other value falls
						// back to "audio1".
						if (deviceResponseRequestCfg.audioType == 0)
						{
							mainConf.audioTypeConf = "audio1";
						}
						else if (deviceResponseRequestCfg.audioType == 1)
						{
							mainConf.audioTypeConf = "audio2";
						}
						else if (deviceResponseRequestCfg.audioType == 2)
						{
							mainConf.audioTypeConf = "audio3";
						}
						else if (deviceResponseRequestCfg.audioType == 3)
						{
							mainConf.audioTypeConf = "audio4";
						}
						else if (deviceResponseRequestCfg.audioType == 4)
						{
							mainConf.audioTypeConf = "audio5";
						}
						else
						{
							mainConf.audioTypeConf = "audio1";
						}
						mainConf.audioLevelConf = deviceResponseRequestCfg.volume;
						mainConf.czujnikSnuOnOffConf = deviceResponseRequestCfg.crySensor;
						mainConf.audioTimeProgramConf = convertDevToAppCPS(deviceResponseRequestCfg.cpsTime);


						// The niania and szumis flags are set as exact opposites.
						if (deviceResponseRequestCfg.nianiaMode)
						{
							mainConf.szumisOnOffConf = false;
							mainConf.nianiaOnOffConf = true;
						}
						else
						{
							mainConf.szumisOnOffConf = true;
							mainConf.nianiaOnOffConf = false;
						}



						EventDeviceCommDo(this, new DeviceCommEventArgs("onChangeFromDeviceConfiguration", mainConf));




					}









					// A changed app state counter, or a pending mode re-send, forces a
					// configuration write and raises onChangeFromDevice. This is skipped until a
					// state snapshot exists.
					if (prev_stateChangeVersionState != mainConf.stateChangeVersionState || forceChangeModeFalseTrueCommDevice)
					{
						if (prev_sstateFromDevC != null)
						{
							forceChangeConfFalseTrueCommDevice = true;
							EventDeviceCommDo(this, new DeviceCommEventArgs("onChangeFromDevice", mainConf));
						}
					}



					// Runs when the app changed its configuration or a write is forced. It sends
					// mainConf's configuration to the device, then reads it back.
					if (prev_configurationChangeVersionState != mainConf.configurationChangeVersionState || forceChangeConfFalseTrueCommDevice)
					{
						prev_configurationChangeVersionState = mainConf.configurationChangeVersionState;
						DeviceCommProtocol.DeviceResponseRequestCfg deviceCfgRequest = new DeviceCommProtocol.DeviceResponseRequestCfg();
						// Reverses the audio mapping. An unknown text leaves the request's default
						// audio type.
						if (mainConf.audioTypeConf == "audio1")
						{
							deviceCfgRequest.audioType = 0;
						}
						else if (mainConf.audioTypeConf == "audio2")
						{
							deviceCfgRequest.audioType = 1;
						}
						else if (mainConf.audioTypeConf == "audio3")
						{
							deviceCfgRequest.audioType = 2;
						}
						else if (mainConf.audioTypeConf == "audio4")
						{
							deviceCfgRequest.audioType = 3;
						}
						else if (mainConf.audioTypeConf == "audio5")
						{
							deviceCfgRequest.audioType = 4;
						}
						deviceCfgRequest.volume = mainConf.audioLevelConf;
						deviceCfgRequest.crySensor = mainConf.czujnikSnuOnOffConf;
						deviceCfgRequest.cpsTime = convertAppToDevCPS(mainConf.audioTimeProgramConf);
						// Both timing fields are always sent as these fixed values.
						deviceCfgRequest.cwsTime = 60;
						deviceCfgRequest.cccTime = 720;

						// The cry sensor is forced on for szumis with alarm, and always for
						// niania. Otherwise the app's own sensor setting is sent.
						if (mainConf.szumisOnOffConf)
						{
							if (mainConf.alarmOnOffConf)
							{
								deviceCfgRequest.crySensor = true;
							}
							deviceCfgRequest.nianiaMode = false;
						}
						else if (mainConf.nianiaOnOffConf)
						{
							deviceCfgRequest.crySensor = true;
							deviceCfgRequest.nianiaMode = true;
						}
						if (!deviceCommProtocol.WriteDeviceCfg(deviceCfgRequest))
						{
							deviceBindRecord.errorCommFlag = true;
							return;
						}
						//Addcfg2

						if (currentDeviceConnectedVersion.CompareTo("02000004") >= 0)
						{
							// Sensitivity is written when it changed or a write is forced. Levels
							// above 5 are clamped to 5. Levels must be at least 1, since level
							// minus one indexes the tables.
							if (SensitivenessChanged || forceChangeConfFalseTrueCommDevice)
							{
								DeviceCommProtocol.DeviceResponseRequestAddCfg deviceAddCfgRequest = new DeviceCommProtocol.DeviceResponseRequestAddCfg();
								if (mainConf.alarmCzuloscValueSzumisConf > 5)
								{
									mainConf.alarmCzuloscValueSzumisConf = 5;
								}
								if (mainConf.alarmCzuloscValueNianiaConf > 5)
								{
									mainConf.alarmCzuloscValueNianiaConf = 5;
								}
								deviceAddCfgRequest.sensitiveSzumis = czujnikSnuSensitivyMap[mainConf.alarmCzuloscValueSzumisConf - 1];
								deviceAddCfgRequest.sensitiveSzumisT1 = czujnikSnuSensitivyMapT1[mainConf.alarmCzuloscValueSzumisConf - 1];
								deviceAddCfgRequest.sensitiveSzumisT2 = czujnikSnuSensitivyMapT2[mainConf.alarmCzuloscValueSzumisConf - 1];
								deviceAddCfgRequest.sensitiveNiania = czujnikSnuSensitivyMap[mainConf.alarmCzuloscValueNianiaConf - 1];
								deviceAddCfgRequest.sensitiveNianiaT1 = czujnikSnuSensitivyMapT1[mainConf.alarmCzuloscValueNianiaConf - 1];
								deviceAddCfgRequest.sensitiveNianiaT2 = czujnikSnuSensitivyMapT2[mainConf.alarmCzuloscValueNianiaConf - 1];



								if (!deviceCommProtocol.WriteDeviceAddCfg2(deviceAddCfgRequest))
								{
									deviceBindRecord.errorCommFlag = true;
									return;
								}
							}
						}


						// Reading back refreshes s2, so the next pass does not treat this pass's
						// own write as a device change.
						deviceResponseRequestCfg = deviceCommProtocol.ReadDeviceCfg();
						s2 = Newtonsoft.Json.JsonConvert.SerializeObject(deviceResponseRequestCfg);
						deviceResponseRequestAddCfg = null;
						if (currentDeviceConnectedVersion.CompareTo("02000004") >= 0)
						{
							if (forceUpdateConfAndStateFromDevice)
							{
								deviceResponseRequestAddCfg = deviceCommProtocol.ReadDeviceAddCfg2();
								if (deviceResponseRequestAddCfg == null)
								{
									deviceBindRecord.errorCommFlag = true;
									return;
								}
								if (s2 == null)
								{
									s2 = "-";
								}
								s2 = s2 + "/" + Newtonsoft.Json.JsonConvert.SerializeObject(deviceResponseRequestAddCfg);
							}
							else
							{
								oldDevice = true;
							}
						}



						if (mainConf.szumOnOffConf)
						{ //CSPtime change and cycle one are equals so force alarm to fire after change - LOOP for success
							lastTimeCryDetected = DateTime.MinValue;
							forceChangeModeFalseTrueCommDevice = true;


						}
						if (forceChangeConfFalseTrueCommDevice)
						{
							forceChangeConfFalseTrueCommDevice = false;
						}
					}
					// Stored only after the configuration was read successfully.
					prev_scfgFromDev = s2;
				}
				else
				{
					deviceBindRecord.errorCommFlag = true;
					return;
				}

				// In a regular pass, one of two things happens. If the app's state changed, its
				// szum setting is written as the device mode, the state is read back, the
				// snapshots are stored, and the method returns early. If instead the device's
				// state changed, it is copied into the app.
				if (!forceConnectUpdateStateConfOneLoop)
				{
					if (prev_stateChangeVersionState != mainConf.stateChangeVersionState || forceChangeModeFalseTrueCommDevice)
					{
						if (prev_sstateFromDevC != null)
						{
							prev_stateChangeVersionState = mainConf.stateChangeVersionState;

							DeviceCommProtocol.DeviceResponseRequest deviceSzumStatusRequest2Change = new DeviceCommProtocol.DeviceResponseRequest();

							if (forceChangeModeFalseTrueCommDevice)
							{
								forceChangeModeFalseTrueCommDevice = false;
								deviceSzumStatusRequest2Change.szumienieOrCykleActive = mainConf.szumOnOffConf;

								if (!deviceCommProtocol.PerformChangeMode(deviceSzumStatusRequest2Change))
								{
									deviceBindRecord.errorCommFlag = true;
									return;
								}
							}
							else
							{
								deviceSzumStatusRequest2Change.szumienieOrCykleActive = mainConf.szumOnOffConf;
								if (!deviceCommProtocol.PerformChangeMode(deviceSzumStatusRequest2Change))
								{
									deviceBindRecord.errorCommFlag = true;
									return;
								}
							}

							if (mainConf.szumOnOffConf)
							{ //CSPtime change and cycle one are equals so force alarm to fire after change - LOOP for success
								lastTimeCryDetected = DateTime.MinValue;
							}

							deviceResponseRequest = deviceCommProtocol.ReadDeviceState();
							s1 = Newtonsoft.Json.JsonConvert.SerializeObject(deviceResponseRequest);
							sa = new Dictionary<String, Object>();
							if (deviceResponseRequest != null)
							{
								sa["cryDetected"] = deviceResponseRequest.cryDetected;
								sa["cykleActive"] = deviceResponseRequest.cykleActive;
								sa["szumienieOn"] = deviceResponseRequest.szumienieOn;
								sa["szumienieOrCykleActive"] = deviceResponseRequest.szumienieOrCykleActive;
							}
							s1c = Newtonsoft.Json.JsonConvert.SerializeObject(sa);
							prev_sstateFromDev = s1;
							prev_sstateFromDevC = s1c;
							return;
						}
					}

					// A device-side state change, or the first sync, copies the device's szum flag
					// into mainConf. It raises either the throttled cry alarm or a plain
					// onChangeFromDevice.
					if (s1c != prev_sstateFromDevC || forceUpdateConfAndStateFromDevice)
					{
						prev_stateChangeVersionState = mainConf.stateChangeVersionState;
						mainConf.szumOnOffConf = deviceResponseRequest.szumienieOrCykleActive;

						if (isCzujnikSnuTriggeredState && (mainConf.alarmOnOffConf || mainConf.nianiaOnOffConf) && mainConf.szumOnOffConf)
						{
							if (DateTime.Now - lastTimeCryDetected >= TimeSpan.FromMilliseconds(60000))
							{
								lastTimeCryDetected = DateTime.Now;
								EventDeviceCommDo(this, new DeviceCommEventArgs("onChangeFromDeviceCryDetectedAlarmOnAndNianiaOn", mainConf));
							}
						}
						else
						{
							EventDeviceCommDo(this, new DeviceCommEventArgs("onChangeFromDevice", mainConf));
						}
					}
				}
				else
				{
					// A forced one-loop pass writes the mode twice, 1 s apart. It then writes the
					// configuration, adding sensitivity only when SensitivenessChanged, and reads
					// everything back. On newer firmware it reads the additional configuration
					// every time.
					prev_stateChangeVersionState = mainConf.stateChangeVersionState;
					//CHANGE DWA KROKI ! ! ! !
					DeviceCommProtocol.DeviceResponseRequest deviceSzumStatusRequest2Change = new DeviceCommProtocol.DeviceResponseRequest();
					deviceSzumStatusRequest2Change.szumienieOrCykleActive = mainConf.szumOnOffConf;



					if (!deviceCommProtocol.PerformChangeMode(deviceSzumStatusRequest2Change))
					{
						deviceBindRecord.errorCommFlag = true;
						return;
					}
					Thread.Sleep(1000);

					if (!deviceCommProtocol.PerformChangeMode(deviceSzumStatusRequest2Change))
					{
						deviceBindRecord.errorCommFlag = true;
						return;
					}
					Thread.Sleep(1000);


					deviceResponseRequest = deviceCommProtocol.ReadDeviceState();
					s1 = Newtonsoft.Json.JsonConvert.SerializeObject(deviceResponseRequest);
					sa = new Dictionary<String, Object>();
					if (deviceResponseRequest != null)
					{
						sa["cryDetected"] = deviceResponseRequest.cryDetected;
						sa["cykleActive"] = deviceResponseRequest.cykleActive;
						sa["szumienieOn"] = deviceResponseRequest.szumienieOn;
						sa["szumienieOrCykleActive"] = deviceResponseRequest.szumienieOrCykleActive;
					}
					s1c = Newtonsoft.Json.JsonConvert.SerializeObject(sa);


					prev_configurationChangeVersionState = mainConf.configurationChangeVersionState;
					DeviceCommProtocol.DeviceResponseRequestCfg deviceCfgRequest = new DeviceCommProtocol.DeviceResponseRequestCfg();
					if (mainConf.audioTypeConf == "audio1")
					{
						deviceCfgRequest.audioType = 0;
					}
					else if (mainConf.audioTypeConf == "audio2")
					{
						deviceCfgRequest.audioType = 1;
					}
					else if (mainConf.audioTypeConf == "audio3")
					{
						deviceCfgRequest.audioType = 2;
					}
					else if (mainConf.audioTypeConf == "audio4")
					{
						deviceCfgRequest.audioType = 3;
					}
					else if (mainConf.audioTypeConf == "audio5")
					{
						deviceCfgRequest.audioType = 4;
					}
					deviceCfgRequest.volume = mainConf.audioLevelConf;
					deviceCfgRequest.crySensor = mainConf.czujnikSnuOnOffConf;
					deviceCfgRequest.cpsTime = convertAppToDevCPS(mainConf.audioTimeProgramConf);
					deviceCfgRequest.cwsTime = 60;
					deviceCfgRequest.cccTime = 720;

					if (mainConf.szumisOnOffConf)
					{
						if (mainConf.alarmOnOffConf)
						{
							deviceCfgRequest.crySensor = true;
						}
						deviceCfgRequest.nianiaMode = false;
					}
					else if (mainConf.nianiaOnOffConf)
					{
						deviceCfgRequest.crySensor = true;
						deviceCfgRequest.nianiaMode = true;
					}
					if (!deviceCommProtocol.WriteDeviceCfg(deviceCfgRequest))
					{
						deviceBindRecord.errorCommFlag = true;
						return;
					}



					//addcfg2
					if (currentDeviceConnectedVersion.CompareTo("02000004") >= 0)
					{
						if (SensitivenessChanged)
						{
							DeviceCommProtocol.DeviceResponseRequestAddCfg deviceAddCfgRequest = new DeviceCommProtocol.DeviceResponseRequestAddCfg();
							if (mainConf.alarmCzuloscValueSzumisConf > 5)
							{
								mainConf.alarmCzuloscValueSzumisConf = 5;
							}
							if (mainConf.alarmCzuloscValueNianiaConf > 5)
							{
								mainConf.alarmCzuloscValueNianiaConf = 5;
							}
							deviceAddCfgRequest.sensitiveSzumis = czujnikSnuSensitivyMap[mainConf.alarmCzuloscValueSzumisConf - 1];
							deviceAddCfgRequest.sensitiveSzumisT1 = czujnikSnuSensitivyMapT1[mainConf.alarmCzuloscValueSzumisConf - 1];
							deviceAddCfgRequest.sensitiveSzumisT2 = czujnikSnuSensitivyMapT2[mainConf.alarmCzuloscValueSzumisConf - 1];
							deviceAddCfgRequest.sensitiveNiania = czujnikSnuSensitivyMap[mainConf.alarmCzuloscValueNianiaConf - 1];
							deviceAddCfgRequest.sensitiveNianiaT1 = czujnikSnuSensitivyMapT1[mainConf.alarmCzuloscValueNianiaConf - 1];
							deviceAddCfgRequest.sensitiveNianiaT2 = czujnikSnuSensitivyMapT2[mainConf.alarmCzuloscValueNianiaConf - 1];
							if (!deviceCommProtocol.WriteDeviceAddCfg2(deviceAddCfgRequest))
							{
								deviceBindRecord.errorCommFlag = true;
								return;
							}
						}
					}



					deviceResponseRequestCfg = deviceCommProtocol.ReadDeviceCfg();
					s2 = Newtonsoft.Json.JsonConvert.SerializeObject(deviceResponseRequestCfg);
					deviceResponseRequestAddCfg = null;
					if (currentDeviceConnectedVersion.CompareTo("02000004") >= 0)
					{
						deviceResponseRequestAddCfg = deviceCommProtocol.ReadDeviceAddCfg2();
						if (deviceResponseRequestAddCfg == null)
						{
							deviceBindRecord.errorCommFlag = true;
							return;
						}
						if (s2 == null)
						{
							s2 = "-";
						}
						s2 = s2 + "/" + Newtonsoft.Json.JsonConvert.SerializeObject(deviceResponseRequestAddCfg);
					}
					prev_scfgFromDev = s2;
				}
			}
			else
			{
				deviceBindRecord.errorCommFlag = true;
				return;
			}
			// Only paths that reach the end store these snapshots. Early returns keep the old
			// ones, so the next pass sees the change again.
			prev_sstateFromDev = s1;
			prev_sstateFromDevC = s1c;
		}

		/// <summary>
		/// At most one pending no-comm timer. It is created on disconnect and cleared by Cancel,
		/// either when services are discovered or on Destroy.
		/// </summary>
		private DeviceCommController.NoCommTask noCommTask;

		//#SCANWORKS

		protected void ScanHandleLoop()
		{
			// scanStart clears both result lists, resets the connection state and reports "start".
			// scanEnd does the same, reports "end" and returns to normalStart. In steady scan mode
			// the loop runs 30 s scans 1 s apart, rebuilds the live list while scanning, and
			// publishes the persistent list when a scan ends.
			if (deviceCommModeWork == "scanStart")
			{
				deviceCommModeWork = "scan";
				scanModeModeWork = "scanBLEStart";
				bluetoothLEManager.StopScanningForDevices();
				bluetoothLEManager.DisconnectAllClearAllWait();
				deviceScanResult.Clear();
				deviceScanResultPersistent.Clear();
				EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceScanProccess", "start"));

				updateNormalVarsToIdleDisconnected();
				updateNormalVarsToIdleDisconnectedF();
			}

			if (deviceCommModeWork == "scanEnd")
			{
				// Sets the scan manager's connecting flag before the normal loop starts again.
				if (_scanBleManager != null)
				{
					_scanBleManager.IsConnecting = true;
				}
				deviceCommModeWork = "normalStart";
				scanModeModeWork = "scanBLEStart";
				bluetoothLEManager.StopScanningForDevices();
				bluetoothLEManager.DisconnectAllClearAllWait();
				deviceScanResult.Clear();
				deviceScanResultPersistent.Clear();
				EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceScanProccess", "end"));

				updateNormalVarsToIdleDisconnected();
				updateNormalVarsToIdleDisconnectedF();
			}


			if (deviceCommModeWork == "scan")
			{
				if (!bluetoothLEManager.IsBluetoothEnabled())
				{
					scanModeModeWork = "scanBLEStart";
				}



				if (scanModeModeWork == "scanBLEStart")
				{
					if (bluetoothLEManager.IsBluetoothEnabled() && !bluetoothLEManager.IsScanning)
					{
						if (DateTime.Now - scanLastScanTimeEnd >= TimeSpan.FromMilliseconds(1000d))
						{
							// Cleared before each scan so a pairing device can be found again.
							PairModeFlag = false;
							//za każdym skanowaniem reset
							bluetoothLEManager.BeginScanningForDevices(30000, true, true, true);
							scanModeModeWork = "scanBLEMonitor";
						}
					}
				}



				if (scanModeModeWork == "scanBLEMonitor")
				{
					// Once a device reports pair mode, the live list is frozen until the next scan
					// starts.
					if (!PairModeFlag)
					{
						deviceScanResult.Clear();
						List<BluetoothDevice> dl = bluetoothLEManager.DiscoveredDevices;
						Dictionary<string, BrivoMex.Lib.BluetoothLEManager.ScanRecordsObject> dr = bluetoothLEManager.DiscoveredDevicesResults;
						foreach (BluetoothDevice d in dl)
						{
							if (d.Name != null)
							{
								// Only devices whose names contain "RN_SZM" or "IQSZM" are listed.
								// All discovered devices still reach the scan manager below.
								if (d.Name.Contains("RN_SZM") || d.Name.Contains("IQSZM"))
								{
									DeviceScanResult dc = new DeviceScanResult();
									dc.device = d;
									dc.address = d.Address;
									dc.version = "1.0.0.0";
									deviceScanResult[d.Address] = dc;

									BrivoMex.Lib.BluetoothLEManager.ScanRecordsObject sc = dr[d.Address];

									try
									{
										if (sc.scanRecord != null)
										{
											byte[] dataManufacturer = null;
											if (dataManufacturer == null)
												dataManufacturer = sc.scanRecord.GetManufacturerSpecificData(52480);
											if (dataManufacturer == null)
												dataManufacturer = sc.scanRecord.GetManufacturerSpecificData(89);
											if (dataManufacturer != null)
											{
												Byte ba0 = dataManufacturer[0];
												// The assignment stores the pair bit and tests it in
												// one step. A pairing device sends "complete/" plus
												// its address right away.
												if (dc.pairMode = (ba0 & 1) > 0)
												{
													PairModeFlag = true;
													EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceScanProccess", "complete/" + d.Address));
												}

												if (dataManufacturer.Length >= 13)
												{
													string ver = dataManufacturer[9] + "." + dataManufacturer[10] + "." + dataManufacturer[11] + "." + dataManufacturer[12];
													dc.version = ver;
												}
											}
										}



										if (sc.scanRecordOld != null)
										{
											int i = 0;
											do
											{
												int length = sc.scanRecordOld[i] & 0xFF;
												int type = sc.scanRecordOld[i + 1] & 0xFF;


												if (length == 0) break;

												byte[] bytes = new byte[length - 1];
												Buffer.BlockCopy(sc.scanRecordOld, i + 1 + 1, bytes, 0, length - 1);


												if (type == 0xFF) //Manufacturer Specific Data flag
												{
													Byte ba0 = bytes[2];
													if (dc.pairMode = (ba0 & 1) > 0)
													{
														PairModeFlag = true;
														EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceScanProccess", "complete/" + d.Address));
													}

													if (bytes.Length >= 15)
													{
														string ver = bytes[11] + "." + bytes[12] + "." + bytes[13] + "." + bytes[14];
														dc.version = ver;
													}
												}

												i += length + 1;
											} while (i < sc.scanRecordOld.Length);
										}


									}
									catch (Exception)
									{

									}
								}
							}
							// With false, the scan manager only gets the latency-window check, not
							// the beacon data.
							CheckBytesWithScanManager(dr, d, false);

						}
					}
				}
				if (scanModeModeWork == "scanBLEEnd")
				{
					// Parsing here matches the monitor pass, but pair mode raises no event. The
					// results are then copied into the persistent list.
					deviceScanResult.Clear();
					List<BluetoothDevice> dl = bluetoothLEManager.DiscoveredDevices;
					Dictionary<string, BrivoMex.Lib.BluetoothLEManager.ScanRecordsObject> dr = bluetoothLEManager.DiscoveredDevicesResults;
					foreach (BluetoothDevice d in dl)
					{
						if (d.Name != null)
						{
							if (d.Name.Contains("RN_SZM") || d.Name.Contains("IQSZM"))
							{

								DeviceScanResult dc = new DeviceScanResult();
								dc.device = d;
								dc.address = d.Address;
								dc.version = "1.0.0.0";
								deviceScanResult[d.Address] = dc;

								BrivoMex.Lib.BluetoothLEManager.ScanRecordsObject sc = dr[d.Address];
								try
								{


									if (sc.scanRecord != null)
									{
										byte[] dataManufacturer = null;
										if (dataManufacturer == null)
											dataManufacturer = sc.scanRecord.GetManufacturerSpecificData(52480);
										if (dataManufacturer == null)
											dataManufacturer = sc.scanRecord.GetManufacturerSpecificData(89);

										if (dataManufacturer != null)
										{
											Byte ba0 = dataManufacturer[0];
											dc.pairMode = (ba0 & 1) > 0;

											if (dataManufacturer.Length >= 13)
											{
												string ver = dataManufacturer[9] + "." + dataManufacturer[10] + "." + dataManufacturer[11] + "." + dataManufacturer[12];
												dc.version = ver;
											}
										}
									}



									if (sc.scanRecordOld != null)
									{
										int i = 0;
										do
										{
											int length = sc.scanRecordOld[i] & 0xFF;
											int type = sc.scanRecordOld[i + 1] & 0xFF;

											if (length == 0) break;

											byte[] bytes = new byte[length - 1];
											Buffer.BlockCopy(sc.scanRecordOld, i + 1 + 1, bytes, 0, length - 1);


											if (type == 0xFF) //Manufacturer Specific Data flag
											{
												Byte ba0 = bytes[2];
												dc.pairMode = (ba0 & 1) > 0;
												if (bytes.Length >= 15)
												{
													string ver = bytes[11] + "." + bytes[12] + "." + bytes[13] + "." + bytes[14];
													dc.version = ver;
												}
											}

											i += length + 1;
										} while (i < sc.scanRecordOld.Length);
									}
								}
								catch (Exception) { }
							}
						}
						CheckBytesWithScanManager(dr, d, false);
					}


					// The persistent list is keyed by address and only added to or overwritten
					// here. Devices from earlier scans stay until a list reset clears them.
					foreach (DeviceScanResult d in deviceScanResult.Values)
					{
						DeviceScanResult dp = new DeviceScanResult();
						dp.device = d.device;
						dp.address = d.address;
						dp.pairMode = d.pairMode;
						dp.version = d.version;
						deviceScanResultPersistent[d.device.Address] = dp;
					}

					EventDeviceCommDo(this, new DeviceCommEventArgs("onDeviceScanProccess", "complete"));

					// Goes straight back to scanStart's scanning state, so scanning repeats until
					// scanEnd.
					scanModeModeWork = "scanBLEStart";
				}
			}
		}

		/// <summary>
		/// From a modern record it returns the data of the first manufacturer entry, whatever its
		/// id. A legacy record goes through PrepareOldScanRecord. It returns null when no data is
		/// found.
		/// </summary>
		private byte[] CheckScanRecordsAndGetBytes(BrivoMex.Lib.BluetoothLEManager.ScanRecordsObject device)
		{
			if (device != null)
			{
				if (device.scanRecord != null)
				{
					if (device.scanRecord.ManufacturerSpecificData != null && device.scanRecord.ManufacturerSpecificData.Size() > 0)
					{
						int manufacturerCode = device.scanRecord.ManufacturerSpecificData.KeyAt(0);
						return device.scanRecord.GetManufacturerSpecificData(manufacturerCode);
					}
					return null;
				}
				else if (device.scanRecordOld != null)
				{
					var record = PrepareOldScanRecord(device);
					return record;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the data of the first advertisement structure only, less its 2-byte manufacturer
		/// id, and only when more structures follow. Otherwise it returns null.
		/// </summary>
		private byte[] PrepareOldScanRecord(BrivoMex.Lib.BluetoothLEManager.ScanRecordsObject sc)
		{
			int i = 0;    //Recordname of BLE packet

			int length = sc.scanRecordOld[i] & 0xFF;
			int type = sc.scanRecordOld[i + 1] & 0xFF;
			if (length != 0)
			{   //if not a EOD(end-of-data) packet

				byte[] bytes = new byte[length - 1];
				Buffer.BlockCopy(sc.scanRecordOld, i + 1 + 1, bytes, 0, length - 1);
				i += length + 1;

				// A first structure shorter than the 2-byte manufacturer id, such as the flags,
				// carries no data.
				if (i < sc.scanRecordOld.Length && bytes.Length >= 2)
				{
					// Example: a record starting 4, 0xFF, x, y, z with more bytes after gives data
					// x, y, z, and this returns just z.
					byte[] b = new byte[bytes.Length - 2];
					Buffer.BlockCopy(bytes, 2, b, 0, bytes.Length - 2);
					return b;
				}
			}
			return null;
		}



		/// <summary>
		/// A scan ending in scan mode moves the loop to processing the results. In normal mode it
		/// does the same unless a connection is complete, so the connect path is not interrupted.
		/// </summary>
		protected void BluetoohLEScanTimeout(object sender, EventArgs e)
		{
			if (deviceCommModeWork == "scan")
			{
				scanLastScanTimeEnd = DateTime.Now;
				scanModeModeWork = "scanBLEEnd";
			}
			if (deviceCommModeWork == "normal")
			{
				normalLastScanTimeEnd = DateTime.Now;
                if (!performBackgroundAdvertisement)
                {
					normalModeModeWork = "scanBLEEnd";
                }
			}
		}



		/// <summary>
		/// During the pre-connect scan, seeing the bound address asks the manager to stop scanning.
		/// </summary>
		protected void BluetoohLEDeviceDiscovered(object sender, BrivoMex.Lib.BluetoothLEManager.DeviceDiscoveredEventArgs e)
		{
			deviceDiscoveryProgress++;
            if (cancelScanBleOnFindDeviceAddressToBindTo)
			{
				if((e.Device).Address == deviceAddressToBindTo)
				{
                    bluetoothLEManager.StopScanningForDevicesSygnalize();
                }
            }
        }

		/// <summary>
		/// Marks the socket as connected only in normal mode and only for the bound address.
		/// Completion comes later, from service discovery.
		/// </summary>
		protected void BluetoohLEDeviceConnected(object sender, BrivoMex.Lib.BluetoothLEManager.DeviceConnectionEventArgs e)
		{
			if (deviceCommModeWork == "normal" && deviceBindRecord != null && deviceBindRecord.address == ((e.Device).Address))
			{
				deviceBindRecord.connected = true;
			}
			if(ScanBleManager.Log != null)
			{
				ScanBleManager.Log.WriteLog("BluetoohLEDeviceConnected");
			}
		}

		/// <summary>
		/// Service discovery counts as a completed connection. It ends any outage with a return
		/// event, cancels the no-comm timer and clears the disconnect markers. It then marks the
		/// record complete and updates the scan manager. A match writes the log line twice.
		/// </summary>
		protected void BluetoohLEDeviceConnectedComplete(object sender, BrivoMex.Lib.BluetoothLEManager.ServiceDiscoveredEventArgs e)
		{
			if (deviceCommModeWork == "normal" && deviceBindRecord != null && deviceBindRecord.address == ((e.Device).Address))
			{
				if (OnChangeFromDeviceNoComm)
				{
					EventDeviceCommDo(this, new DeviceCommEventArgs("onChangeFromDeviceReturnComm", cyckleActive));
					OnChangeFromDeviceNoComm = false;
				}

				if (noCommTask != null)
				{
					noCommTask.Cancel();
					noCommTask = null;
				}
				diconnectedByOtherDevice = false;
				selfDisconnected = false;
				

                deviceBindRecord.connectedComplete = true;
				bluetoothLEManager.ResetStartConnectionTimestamp();
				if (_scanBleManager != null)
				{
					_scanBleManager.IsConnecting = false;
					_scanBleManager.IsConnected = true; //for advertise change
				}

				if (ScanBleManager.Log != null)
				{
					ScanBleManager.Log.WriteLog("BluetoohLEDeviceConnectedComplete");
				}
			}
			if(ScanBleManager.Log != null)
			{
				ScanBleManager.Log.WriteLog("BluetoohLEDeviceConnectedComplete");
			}

        }

		/// <summary>
		/// Uses MainCoreConf.Equals. Differences are reported only in the background.
		/// </summary>
		private void CheckAndShowConfigDifferences()
		{
			if (lastConfig != null)
			{
				if (!lastConfig.Equals(mainConf))
				{
					if (backgroundModeApp)
					{
						EventDeviceCommDo(this, new DeviceCommEventArgs("onDifferentConfingBetweenDevices", null));
					}
				}
			}
		}

		/// <summary>
		/// A disconnect of the bound device starts a 60 s no-comm timer if none is pending. It
		/// marks the record failed so the loop moves to normalLogicEnd.
		/// </summary>
		protected void BluetoohLEDeviceDisconnected(object sender, BrivoMex.Lib.BluetoothLEManager.DeviceConnectionEventArgs e)
		{
			if (deviceCommModeWork == "normal" && deviceBindRecord != null && deviceBindRecord.address == ((e.Device).Address))
			{
				if(_scanBleManager != null)
				{
					_scanBleManager.IsConnected = false; //for advertise change
				}
				if (noCommTask == null)
				{
					noCommTask = new NoCommTask(this);
					noCommTask.PrepareAndShow();

				}

                if (ScanBleManager.Log != null)
                {
                    ScanBleManager.Log.WriteLog("BluetoohLEDeviceDisconnected");
                }


                deviceBindRecord.processing = false;
				deviceBindRecord.connected = false;
				deviceBindRecord.connectedComplete = false;
				deviceBindRecord.connectProccessStart = DateTime.Now;
				deviceBindRecord.errorCommFlag = true;
			}
			if(ScanBleManager.Log != null)
			{
				ScanBleManager.Log.WriteError("BluetoohLEDeviceDisconnected");
			}
		}






		public bool IsAdvertising()
		{
			if (bluetoothLEManager != null)
			{
				return bluetoothLEManager.IsAdvertising;

			}
			return false;
		}



		/// <summary>
		/// Marks the drop as caused by another device, which keeps NoCommTask quiet. In the
		/// background it closes the latency window. It then disconnects and blocks new attempts for
		/// RECONNECT_DELAY milliseconds through a delayed task.
		/// </summary>
		public void Disconnect()
		{
            stateConnectionFlagVState = "startcomm";
			diconnectedByOtherDevice = true;
			if (backgroundModeApp)
			{
				forceLockConnectLatencyPerformActionTimeout = DateTime.MinValue; //wpływ na IsForceLockLatencyPerformTimeoutDoForceConnection()
			}



            if (bluetoothLEManager != null)
			{
                bluetoothLEManager.DisconnectAllClearAllWait();
				waitForOtherPhoneConnecting = true;
				Task s = new Task(async () =>
				{
					await Task.Delay(RECONNECT_DELAY);
					lock (this)
					{
                        if (waitForOtherPhoneConnecting)
						{
							waitForOtherPhoneConnecting = false;
						}
					}
				});
				s.Start();
			}
		}

		public void StartAdvertise(ManufacturerInfo info)
		{
			if (bluetoothLEManager != null)
			{
				bluetoothLEManager.StartAdvertise(info);
			}
		}

		public void StopAdvertise()
		{
			if (bluetoothLEManager != null)
			{
				bluetoothLEManager.StopAdvertise();
			}
		}

		public void UpdateAdvertiseData(ManufacturerInfo info)
		{
			if (bluetoothLEManager != null)
			{
				bluetoothLEManager.UpdateAdvertiseData(info);
			}

		}

		/// <summary>
		/// While connected, a scan keeps running, restarted at least 1 s after the last one ended,
		/// which clears the scan lists. Every discovered device goes to the scan manager with
		/// beacon checking on.
		/// </summary>
		public void OnBackgroundWorkAndOtherDeviceConnecting()
		{
			if (bluetoothLEManager.IsBluetoothEnabled())
			{
				if (!bluetoothLEManager.IsScanning)
				{
					if (DateTime.Now - scanLastScanTimeEnd >= TimeSpan.FromMilliseconds(1000d))
					{
						deviceScanResult.Clear();
						deviceScanResultPersistent.Clear();
						PairModeFlag = false;

						bluetoothLEManager.BLEInternalStartScan(true, true);
					}
				}

				if (!PairModeFlag && deviceBindRecord.connectedComplete)
				{
					deviceScanResult.Clear();
					List<BluetoothDevice> dl = bluetoothLEManager.DiscoveredDevices;
					Dictionary<string, BrivoMex.Lib.BluetoothLEManager.ScanRecordsObject> dr = bluetoothLEManager.DiscoveredDevicesResults;
					foreach (BluetoothDevice d in dl)
					{
						CheckBytesWithScanManager(dr, d, true);
					}
				}
			}
		}

		/// <summary>
		/// We receive devices discovered in BLE scan. 
		/// </summary>
		/// <param name="discoveredDevicesResults"></param>
		/// <param name="d"></param>
		/// <param name="backgroundScanOrScanBeforeConnection">True if we connect false if we check for pair packets</param>
		private void CheckBytesWithScanManager(Dictionary<string, BrivoMex.Lib.BluetoothLEManager.ScanRecordsObject> discoveredDevicesResults, BluetoothDevice d, bool backgroundScanOrScanBeforeConnection)
		{
			// Scan-manager handling stops here when advertising was never set up.
			if (_scanBleManager != null)
			{

				// When the scan manager asks to connect after seeing the device, the 24-hour
				// latency window starts again from now. This keeps the force condition true.
				if (_scanBleManager.ShouldConnectAfterDeviceVisibleInScan)
				{
					forceLockConnectLatencyPerformActionTimeout = DateTime.Now;
					_scanBleManager.ShouldConnectAfterDeviceVisibleInScan = false;
				}
				if (backgroundScanOrScanBeforeConnection)
				{
					//to  jest wymagane, aby otrzymywać beacony
					BrivoMex.Lib.BluetoothLEManager.ScanRecordsObject sc = discoveredDevicesResults[d.Address];
					// The device must be a key in discoveredDevicesResults. Callers pass devices
					// from the manager's own discovered list.
					var manufacturerData = CheckScanRecordsAndGetBytes(sc);
					if (manufacturerData != null)
					{
						_scanBleManager.CheckManufacturerDataFromScan(manufacturerData);
					}

					var services = sc.scanRecord != null ? sc.scanRecord.ServiceUuids : null;
					if (services != null)
						foreach (var service in services)
						_scanBleManager.CheckDataFromServicesUUID(service.Uuid.ToString());
					
				}

            }
		}

		/// <summary>
		/// Passes the visibility flag on to the manager when it exists.
		/// </summary>
		public void DeviceVisibleInAdvertise(bool visible)
		{
			if (bluetoothLEManager != null)
			{
				bluetoothLEManager.DeviceVisibleInAdvertise(visible);
			}
		}


		/// <summary>
		/// One-shot 60 s timer started when the bound device disconnects. When it fires, it raises
		/// the no-comm event only if all of these still hold: the app is in the background, alarm,
		/// niania or szum is on, the drop was not caused by another device, there is no completed
		/// connection, and selfDisconnected is false.
		/// </summary>
		private class NoCommTask
		{
			private CancellationTokenSource _tokenSource;
			private Task _noComTask;
			private DeviceCommController parent;

			public NoCommTask(DeviceCommController parent)
			{
				this.parent = parent;
			}

			/// <summary>
			/// Every condition is read when the timer fires, not when it is created.
			/// </summary>
			public void PrepareAndShow()
			{
				this._tokenSource = new CancellationTokenSource();

				CancellationToken ct = _tokenSource.Token;

				_noComTask = new Task(async () =>
				{
					try
					{
						// The delay does not take the token. A cancelled timer still waits the
						// full 60 s, then leaves through the cancellation check.
						await Task.Delay(60000);

						if (ct.IsCancellationRequested)
						{
							ct.ThrowIfCancellationRequested();
						}
						if (parent.backgroundModeApp)
						{
							if (parent.mainConf.nianiaOnOffConf || parent.mainConf.alarmOnOffConf || parent.mainConf.szumOnOffConf)
							{
								if (!parent.diconnectedByOtherDevice)
								{
									if (parent.deviceBindRecord == null || !parent.deviceBindRecord.connectedComplete)
									{
										if (!parent.selfDisconnected)
										{
											parent.OnChangeFromDeviceNoComm = true;
											parent.EventDeviceCommDo(this, new DeviceCommEventArgs("onChangeFromDeviceNoComm", parent.mainConf));
										}
									}
								}
							}
						}

					}
					catch (OperationCanceledException)
					{
						// Only the cancellation path disposes the token source.
						_tokenSource.Dispose();
						_noComTask = null;
					}
				}, _tokenSource.Token);
				_noComTask.Start();
			}

			/// <summary>
			/// Clearing the parent's reference lets the next disconnect create a new timer.
			/// </summary>
			public void Cancel()
			{
				_tokenSource.Cancel();
				parent.noCommTask = null;
			}
		}

	}
}
