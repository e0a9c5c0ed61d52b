/*
 * Wraps the Android Bluetooth adapter to scan for Low Energy devices, hold GATT connections to
 * them, read and write their characteristics, and broadcast manufacturer data in advertisements.
 * Scan results arrive on the nested scanner callbacks, which fill the shared discovered-device
 * list and raise EventDeviceDiscovered, while a background task stops each scan when its timeout
 * runs out. Connection changes arrive on the nested GattCallback, which updates the connected and
 * processing dictionaries under _lockBluetoothObjectGatt and pulses that monitor, so
 * DisconnectDeviceWait can wake up. The blocking read and write methods wait on a
 * per-characteristic lock object that exists only after OnServicesDiscovered has run, so a device
 * must be connected and its services discovered before they are used. Init must run first, because
 * it creates the callbacks, the application context and the adapter that nearly all instance
 * methods use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
//Bluetooth
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.OS;
using Android.App;
using Java.Util;
using Java.Interop;
using ElleVex.Bluetooth.Interface;
using ElleVex.Bluetooth.Model;
using Android.Locations;
using SolnoNex.Core;
using Android.Views;
using SolnoNex.CustomToast;

namespace BrivoMex.Lib
{
    /// <summary>
    /// Fields are volatile because the platform scanner, GATT and advertise callbacks, the scan
    /// timer task and the calling thread all touch them; volatile only makes single reads and
    /// writes visible and does not make the collections thread safe, which is why many changes to
    /// them happen inside lock blocks.
    /// </summary>
    public class  BluetoothLEManager: IBluetoothLEManagerAdvertising
    {

        /// <summary>
        /// Monitor that WaitAndStopScanningForDevices waits on and StopScanningForDevicesSygnalize
        /// pulses, so a caller can end a scan early once a wanted device has been seen.
        /// </summary>
        protected volatile object _waitObjectMonitorScanEnd = new object();

        /// <summary>
        /// Init creates only one of the two scanner callbacks, chosen by OS level (Lollipop and
        /// later use the ScanCallback one). The same instance must be passed to the platform stop
        /// call as to the start call, so neither may be replaced while a scan runs.
        /// </summary>
        protected volatile OldScannerCallback _oldScannerCallback = null;
        protected volatile ScannerCallback _scannerCallback = null;
        protected volatile GattCallback _gattCallback = null;

        /// <summary>
        /// Both are null until Init has run; IsBluetoothEnabled treats a null adapter as disabled,
        /// but several other instance methods use _adapter without checking it.
        /// </summary>
        protected volatile BluetoothManager _manager;
        protected volatile BluetoothAdapter _adapter;

        /// <summary>
        /// Milliseconds slept after Disable and again after Enable when BLEInternalStopScan
        /// restarts the adapter after a failed scan, so a reset blocks the calling thread for about
        /// 2000 ms by default.
        /// </summary>
        protected volatile int _sleepAdapterReset = 1000;

        /// <summary>
        /// Length in milliseconds of each single Monitor.Wait in DisconnectDeviceWait.
        /// </summary>
        protected volatile int _waitForCloseTime = 1000;
        /// <summary>
        /// Total milliseconds DisconnectDeviceWait waits for the Disconnected callback before it
        /// sends Disconnect a second time and gives up.
        /// </summary>
        protected volatile int _waitForCloseTimeTimeout = 5000;
        /// <summary>
        /// Timeout used by the two-characteristic WriteDataBlockAndRead for both its write and its
        /// read, independent of the timeout argument it receives.
        /// </summary>
        protected volatile int _waitForReadWriteCHRTimeout = 1000;

        /// <summary>
        /// When true, a failed scan makes BLEInternalStopScan switch the adapter off and on again;
        /// when false it throws instead.
        /// </summary>
        protected volatile bool _adapterResetOnError = true;

        /// <summary>
        /// Transport handed to ConnectGatt only on Lollipop up to, but not including, O; from O on
        /// the call passes BluetoothTransports.Auto instead.
        /// </summary>
        protected volatile BluetoothTransports paramBluetoothTransportsTypeConnect = BluetoothTransports.Le;

        protected volatile bool _autoDiscoveryServices = true;

        /// <summary>
        /// The connection priority is requested only when _controlConnectionParams is true, which
        /// it is not by default, while the MTU request happens whenever the MTU value is above
        /// zero, so with 100 an MTU request goes out on every connect on Lollipop and later.
        /// </summary>
        protected volatile bool _controlConnectionParams = false;
        protected volatile GattConnectionPriority _controlConnectionParamsP = GattConnectionPriority.High;
        protected volatile int _controlConnectionParamsPMTU = 100;

        /// <summary>
        /// Set by BLEInternalStartScan and cleared on every stop path; the scan timer checks it so
        /// that it raises EventScanTimeoutEnd only for a scan that is still running.
        /// </summary>
        protected volatile bool _isScanning = false;
        /// <summary>
        /// Set by ScannerCallback.OnScanFailed and read, then cleared, by BLEInternalStopScan,
        /// which is where the adapter reset or exception happens.
        /// </summary>
        protected volatile bool _lastScanFail = false;

        

        /// <summary>
        /// Set when the adapter is found switched off; the next ConnectToDevice or
        /// GetBluetoothDeviceByMAC that sees it clears it and drops every connection, so GATT
        /// objects from before the switch-off are not reused.
        /// </summary>
        protected volatile bool _detectedBLEDisabled = false;

        //Flaga wyłączenia destroy gatta po rozłączeniu
        protected volatile bool forceCloseGattAfterDisconnectGatt = true;

        /// <summary>
        /// When true, the disconnect paths call the hidden removeBond method through Java
        /// reflection before disconnecting; it is false and never set in this class, so those
        /// branches do not run.
        /// </summary>
        protected volatile bool _removeBondTrickTmpBLEPreventHang = false;

        /// <summary>
        /// Monitor for connection state: it guards the device-to-GATT dictionaries, and
        /// GattCallback pulses it on connect, disconnect and service discovery.
        /// </summary>
        protected volatile object _lockBluetoothObjectGatt = new object();

        /// <summary>
        /// The list object itself is the lock for both the list and _discoveredDevicesResults; both
        /// are emptied at the start of every scan.
        /// </summary>
        protected volatile List<BluetoothDevice> _discoveredDevices = new List<BluetoothDevice>();
        /// <summary>
        /// Keyed by device address, holding only the latest scan record received for each address.
        /// </summary>
        protected volatile Dictionary<String, ScanRecordsObject> _discoveredDevicesResults = new Dictionary<String, ScanRecordsObject>();
        /// <summary>
        /// Caches GetRemoteDevice results by MAC so the same BluetoothDevice instance is handed out
        /// each time, which matters because the connection dictionaries are keyed by device object.
        /// </summary>
        protected volatile Dictionary<String, BluetoothDevice> _macToDeviceDevices = new Dictionary<String, BluetoothDevice>();

         
        /// <summary>
        /// Keeps the GATT object per device across disconnects unless it is closed, so
        /// ConnectToDevice can reconnect with Connect instead of creating a new one with
        /// ConnectGatt.
        /// </summary>
        protected volatile Dictionary<BluetoothDevice, BluetoothGatt> _deviceToGattDevices=new Dictionary<BluetoothDevice, BluetoothGatt>();
        /// <summary>
        /// Holds only devices for which GattCallback reported Connected; all the data methods look
        /// their GATT up here and fail for any other device.
        /// </summary>
        protected volatile Dictionary<BluetoothDevice, BluetoothGatt> _connectedDevices = new Dictionary<BluetoothDevice, BluetoothGatt>();
        /// <summary>
        /// Holds devices with a connection requested or live; ConnectToDevice adds them, and the
        /// Disconnected callback or DisconnectDeviceWait removes them.
        /// </summary>
        protected volatile Dictionary<BluetoothDevice, BluetoothGatt> _proccessingDevices = new Dictionary<BluetoothDevice, BluetoothGatt>();
        /// <summary>
        /// Counts new ConnectGatt calls per address since the last Connected callback, which resets
        /// it to 0; ConnectToDevice uses its parity to choose the autoConnect flag.
        /// </summary>
        protected volatile Dictionary<String, int> _deviceToGattDevicesRetryConnect = new Dictionary<String, int>();

        /// <summary>
        /// One monitor object per characteristic, created in OnServicesDiscovered and cleared on
        /// every disconnect-all; a lookup for a characteristic with no entry throws
        /// KeyNotFoundException, which the blocking methods catch and turn into null or false.
        /// </summary>
        protected volatile Dictionary<BluetoothGattCharacteristic, Object> _lockBluetoothGattCharacteristic = new Dictionary<BluetoothGattCharacteristic, Object>();
        /// <summary>
        /// A present entry means a callback has arrived, its value tells whether it succeeded, and
        /// a missing entry means the result is still awaited; the blocking methods remove entries
        /// before each request and before returning.
        /// </summary>
        protected volatile Dictionary<BluetoothGattCharacteristic, bool> _readLockBluetoothGattCharacteristic = new Dictionary<BluetoothGattCharacteristic, bool>();
        protected volatile Dictionary<BluetoothGattCharacteristic, bool> _writeLockBluetoothGattCharacteristic = new Dictionary<BluetoothGattCharacteristic, bool>();
        /// <summary>
        /// Addresses that had a failed characteristic read or write; on the next Connected callback
        /// with auto discovery the hidden refresh method is called once through reflection before
        /// services are discovered again.
        /// </summary>
        protected volatile Dictionary<String, bool> _macToIOPermamentError = new Dictionary<String, bool>();


        //Advertisment
        private volatile BluetoothLeAdvertiser _advertiser;
        /// <summary>
        /// The same callback instance must reach StopAdvertising as reached StartAdvertising;
        /// StartAdvertise replaces it only after stopping with the old one.
        /// </summary>
        private volatile EvnovexAdvertiseCallback _advertiseCallback = null;
        public static String MLDP_SERVICE = "49535343-fe7d-4ae5-8fa9-9fafd205e455";
        public static String MLDP_CHARACTERISTIC_WN = "49535343-1e4d-4bd9-ba61-23c647249616";

        /// <summary>
        /// Each event starts with an empty delegate, so raising it needs no null check even when
        /// nothing is subscribed; handlers run on the thread of the callback or task that raises
        /// them.
        /// </summary>
        public event EventHandler EventScanTimeoutEnd = delegate { };
        public event EventHandler<DeviceDiscoveredEventArgs> EventDeviceDiscovered = delegate { };
        public event EventHandler<DeviceConnectionEventArgs> EventDeviceConnected = delegate { };
        public event EventHandler<DeviceConnectionEventArgs> EventDeviceDisconnected = delegate { };
        public event EventHandler<ServiceDiscoveredEventArgs> EventServiceDiscovered = delegate { };
        public event EventHandler<CharacteristicReadEventArgs> EventGattCharacteristicRead = delegate { };
        public event EventHandler<CharacteristicWriteEventArgs> EventGattCharacteristicWrite = delegate { };


        /// <summary>
        /// StartAdvertise sets this to true as soon as the request is sent; the advertise callback
        /// sets it back to false if the platform reports a start failure.
        /// </summary>
        public bool IsAdvertising { get; set; }

        /**
        * AutoDiscoveryServives for new connections.
        * You should manually discover all GattServices if you clear the flag.
        * By default is true
        */
        public bool AutoDiscoveryServices { get => _autoDiscoveryServices; set => _autoDiscoveryServices = value; }


        public bool IsScanning { get { return _isScanning; } }

        /// <summary>
        /// Returns a copy taken under the same lock the scan callbacks use, so callers can
        /// enumerate it while results keep arriving.
        /// </summary>
        public List<BluetoothDevice> DiscoveredDevices { get { lock (_discoveredDevices) { return new List<BluetoothDevice>(_discoveredDevices); }}}

        /// <summary>
        /// Copies under the _discoveredDevices lock, the same one that guards this dictionary in
        /// the scan callbacks.
        /// </summary>
        public Dictionary<String, ScanRecordsObject> DiscoveredDevicesResults { get {lock (_discoveredDevices) { return new Dictionary<String, ScanRecordsObject>(_discoveredDevicesResults); }}}    

        /// <summary>
        /// Returns the live dictionary rather than a copy, so it changes as GattCallback adds and
        /// removes devices.
        /// </summary>
        public Dictionary<BluetoothDevice, BluetoothGatt> ConnectedDevices { get { return _connectedDevices; } }


        /// <summary>
        /// Creates the scanner callback that fits the OS level, the GATT callback and the
        /// application context. It returns false early, leaving _manager and _adapter null, when
        /// the device lacks BLE support; otherwise it stores the adapter and returns whether it is
        /// switched on, so a false result can also mean the adapter is ready but off.
        /// </summary>
        public bool Init()
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                _scannerCallback = new ScannerCallback(this);
            } else
            {
                _oldScannerCallback=new OldScannerCallback(this);
            }
            _gattCallback = new GattCallback(this);

            _applicationContext = Android.App.Application.Context;

            if (!_applicationContext.PackageManager.HasSystemFeature(PackageManager.FeatureBluetoothLe))
            {
                return false;
            }

            _manager = (BluetoothManager)_applicationContext.GetSystemService(Context.BluetoothService);
            _adapter = _manager.Adapter;

            return _adapter.IsEnabled;   
        }

        /// <summary>
        /// Does nothing when Init never stored an adapter; otherwise it stops scanning, disconnects
        /// and closes every GATT object and empties the discovery results. It does not stop
        /// advertising or remove event handlers.
        /// </summary>
        public void Destroy()
        {
            if (_adapter != null)
            {
                StopScanningForDevices();
                DisconnectAllClearAllWaitAndClearCacheBLEInternal();

                lock(_discoveredDevices)
                {
                    _discoveredDevices.Clear();
                    _discoveredDevicesResults.Clear();
                }
            }
        }

        /// <summary>
        /// Besides answering, it records a switched-off adapter in _detectedBLEDisabled so that a
        /// later call can tear down connections made before the switch-off.
        /// </summary>
        public bool IsBluetoothEnabled()
        {
            if (_adapter==null)
            {
                return false;
            }
            if (!_adapter.IsEnabled)
            {
                _detectedBLEDisabled = true;
                return false;
            }
            return true;
        }


        /// <summary>
        /// Static checks that work without Init, reading the system services afresh on each call.
        /// </summary>
        public static bool CheckBluetoothLESupport()
        {
            return Android.App.Application.Context.PackageManager.HasSystemFeature(PackageManager.FeatureBluetoothLe);
        }

        public static bool CheckBluetoothLEEnabled()
        {
           
            BluetoothManager manager = (BluetoothManager)Android.App.Application.Context.GetSystemService(Context.BluetoothService);
            BluetoothAdapter adapter= manager.Adapter;
            return adapter.IsEnabled;
        }

        /// <summary>
        /// Below Android M there are no runtime permissions, so it is true; from M both fine and
        /// coarse location must be granted to MainViewActivity.Current.
        /// </summary>
        private static bool PermissionEnabled()
        {
            return Build.VERSION.SdkInt < BuildVersionCodes.M|| (MainViewActivity.Current.CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted && MainViewActivity.Current.CheckSelfPermission(Android.Manifest.Permission.AccessCoarseLocation) == Android.Content.PM.Permission.Granted);
        }

        /// <summary>
        /// Returns true whenever the check does not apply: below O, or when location permission is
        /// missing. From Pie it reads IsLocationEnabled; from O to before Pie it is true if either
        /// the GPS or the network provider is on, so on Android 8.1 with GPS off and network
        /// location on the result is true.
        /// </summary>
        public static bool IsLocalizationForBLEEnabled()
        {
            Context context = Android.App.Application.Context;

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O && PermissionEnabled())
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Pie)
                {
                    return ((LocationManager)context.GetSystemService(Context.LocationService)).IsLocationEnabled;
                }
                else
                {
                    LocationManager lm = (LocationManager)context.GetSystemService(Context.LocationService);
                    return lm.IsProviderEnabled(LocationManager.GpsProvider) || lm.IsProviderEnabled(LocationManager.NetworkProvider);
                }
            }
            return true;
        } 

        /// <summary>
        /// The NewTask flag is required because the intent is started from the application context
        /// rather than an activity; any failure, such as a missing settings screen, is swallowed
        /// without feedback.
        /// </summary>
        public static void TakeUserToLocalizationSettings()
        {

            try
            {
                Context context = Android.App.Application.Context;
                Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                intent.AddFlags(ActivityFlags.NewTask);
                context.StartActivity(intent);
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// Time of the first new ConnectGatt call in the current run of connect attempts; MinValue
        /// means no run is being timed, and CheckShouldShowBluetoothProblemDialog measures its
        /// one-minute rule from here.
        /// </summary>
        private DateTime startConnectingTimestamp = DateTime.MinValue;

        /// <summary>
        /// The timer task of the latest scan and the source of its cancellation token; each scan
        /// creates a fresh source.
        /// </summary>
        private System.Threading.Tasks.Task _scanTask;
        private System.Threading.CancellationTokenSource _tokenSource;


        /// <summary>
        /// Set by DisconnectedByOtherPthone and cleared when services are discovered; while set,
        /// the restart toast is never shown.
        /// </summary>
        private bool disconnectedByOtherPhone = false;

        /// <summary>
        /// Set through DeviceVisibleInAdvertise and cleared at the start of each ConnectToDevice,
        /// so it has to be reported again for each attempt.
        /// </summary>
        public bool deviceVisibleInAdvertiseData = false;


        /// <summary>
        /// Set by StopScanningForDevicesSygnalize, and cleared at the start of every scan and on
        /// every Disconnected callback.
        /// </summary>
        public bool pairedDeviceVisibleInScan = false;

        /// <summary>
        /// Counts consecutive new ConnectGatt attempts made while the device was reported visible
        /// in a scan; any attempt without that report resets it to 0.
        /// </summary>
        private int scanTryAfterDeviceVisible = 0;

        /// <summary>
        /// Starts a fresh scan plus a task that stops it after _scanTimeout milliseconds and raises
        /// EventScanTimeoutEnd. The timer sleeps in 500 ms steps counted by integer division, so
        /// 2300 gives 4 steps (2000 ms) and anything below 500 gives none. It returns false only
        /// when Bluetooth is off, and true once the scan and timer have been started.
        /// </summary>
        public bool BeginScanningForDevices(int _scanTimeout, bool clearAllAndClose, bool scanLowLatency, bool addAllMatchSpec, String[] filteruuids = null)
        {
            pairedDeviceVisibleInScan = false;


            // With Bluetooth off the connect timestamp is also reset, so the one-minute count of
            // the restart-toast rule starts over once Bluetooth is back.
            if (!IsBluetoothEnabled())
            {
                BLEInternalStopScan();
                _isScanning = false;

                startConnectingTimestamp = DateTime.MinValue;
                return false;
            }
            
            // Unlike ConnectToDevice, starting a scan only clears this flag and leaves existing
            // connections alone.
            if (_detectedBLEDisabled)
            {
                _detectedBLEDisabled = false;
            }
            

            // The running platform scan is stopped before a new one starts with the new settings.
            if (_isScanning)
            {
                BLEInternalStopScan();
                _isScanning = false;
            }

            // Emptied under the lock the scan callbacks take, so no result from the old scan mixes
            // into the new one.
            lock (_discoveredDevices)
            {
                _discoveredDevices.Clear();
                _discoveredDevicesResults.Clear();
            }

            // The timer of a scan begun earlier is cancelled, so its end cannot stop this scan.
            _tokenSource?.Cancel();
            // The new token is captured in ct, so this scan's timer only reacts to its own
            // cancellation.
            _tokenSource = new System.Threading.CancellationTokenSource();
            var ct = _tokenSource.Token;

            // The scan starts before the timer is built, so _isScanning is already true when the
            // timer reaches its end checks.
            BLEInternalStartScan(scanLowLatency, addAllMatchSpec, filteruuids);
            try
            {
                // The task is created cold and only runs once Start is called after this block.
                _scanTask = new System.Threading.Tasks.Task(() =>
                {
                    for (var i = 0; i < _scanTimeout / 500; i++)
                    {
                        System.Threading.Thread.Sleep(500);
                        // Cancellation ends the task by throwing OperationCanceledException inside
                        // it, so the stop steps below are skipped and a cancelled timer never
                        // stops a newer scan.
                        if (ct.IsCancellationRequested)
                        {
                            ct.ThrowIfCancellationRequested();
                        }
                    }
                    //Jeżeli ktoś zmienił że bluetooth jest disablowe, 
                    // to teraz już jego nie wolno używać
                    // ale riskujemy jeżeli IsBluetoothEnabled powie że jest disablowe
                    //musimy sobie to zagwarantować
                    if (!IsBluetoothEnabled())
                    {
                        // Bluetooth was switched off during the scan, so the scan is stopped and
                        // every connection is closed and forgotten.
                        BLEInternalStopScan();
                        _isScanning = false;

                        DisconnectAllClearAllWaitAndClearCacheBLEInternal();
                    }

                    // A switch-off noticed earlier by another call also leads to a full teardown
                    // once the scan time is over.
                    if (_detectedBLEDisabled)
                    {
                        _detectedBLEDisabled = false;

                        DisconnectAllClearAllWaitAndClearCacheBLEInternal();
                    }


                    // The timeout event fires only if the scan is still running, so a scan stopped
                    // by StopScanningForDevices produces no event; it is raised on the task's
                    // thread.
                    if (_isScanning)
                    {
                        BLEInternalStopScan();
                        _isScanning = false;

                        EventScanTimeoutEnd(this, new EventArgs());
                    }
                }, _tokenSource.Token);
            }catch(System.OperationCanceledException)
            {
                _tokenSource.Dispose();
                _isScanning = false;
                _scanTask = null;
            }
            _scanTask.Start();
            return true;
        }

        /// <summary>
        /// The timer token is cancelled only while the task is in the Running state. After that the
        /// platform scan is stopped, and when Bluetooth is off it is stopped without looking at the
        /// flags.
        /// </summary>
        public void StopScanningForDevices()
        {
            if (_scanTask != null && _scanTask.Status == System.Threading.Tasks.TaskStatus.Running && _tokenSource != null)
            {
                _tokenSource.Cancel();
            }


            if (!IsBluetoothEnabled())
            {
                BLEInternalStopScan();
                _isScanning = false;

                return;
            }

            if (_detectedBLEDisabled)
            {
                _detectedBLEDisabled = false;
            }

            if (_isScanning)
            {
                BLEInternalStopScan();
                _isScanning = false;
            }
        }

        /// <summary>
        /// Waits up to t milliseconds for StopScanningForDevicesSygnalize to pulse the monitor,
        /// then stops the scan. A pulse sent before the wait begins is not remembered, so in that
        /// case the full t milliseconds pass; when no scan is running it stops at once.
        /// </summary>
        public void WaitAndStopScanningForDevices(int t)
        {
            if (_isScanning)
            {
                lock (_waitObjectMonitorScanEnd)
                {
                    System.Threading.Monitor.Wait(_waitObjectMonitorScanEnd, t);
                }
            }
            StopScanningForDevices();
           
        }

        /// <summary>
        /// Records that the wanted device has been seen, which feeds the restart-toast rule, and
        /// wakes every thread blocked in WaitAndStopScanningForDevices.
        /// </summary>
        public void StopScanningForDevicesSygnalize()
        {
            pairedDeviceVisibleInScan = true;

            lock (_waitObjectMonitorScanEnd)
            {
                System.Threading.Monitor.PulseAll(_waitObjectMonitorScanEnd);
            }
        }


        /// <summary>
        /// Chooses one of four scan modes: low latency with all matches, balanced with all matches,
        /// platform defaults, or the pre-Lollipop API. scanLowLatency takes priority over
        /// addAllMatchSpec, and only the first two modes apply the service UUID filters; an invalid
        /// UUID string throws from ParcelUuid.FromString before any scan starts.
        /// </summary>
        public void BLEInternalStartScan(bool scanLowLatency, bool addAllMatchSpec, String[] filteruuids = null)
        {
            _lastScanFail = false;
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                List<ScanFilter> filters=new List<ScanFilter>();
                if (filteruuids!=null)
                {
                    foreach (String filteruuid in filteruuids)
                    {
                        ScanFilter sf = new ScanFilter.Builder().SetServiceUuid(Android.OS.ParcelUuid.FromString(filteruuid)).Build();
                        filters.Add(sf);
                    }
                }

                if (scanLowLatency)
                {
                    ScanSettings.Builder scanSettingsBuilded = new ScanSettings.Builder();
                    scanSettingsBuilded.SetScanMode(Android.Bluetooth.LE.ScanMode.LowLatency);
                    scanSettingsBuilded.SetCallbackType(ScanCallbackType.AllMatches);

                    ScanSettings scanSettings = scanSettingsBuilded.Build();

                    
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                    {
                        // From O, an empty filter, which matches every device, is added when no
                        // UUID filter was given, so the filter list passed to StartScan is never
                        // empty.
                        if (filters.Count < 1)
                        {
                            filters.Add(new ScanFilter.Builder().Build());
                        }
                    }


                    _adapter.BluetoothLeScanner.StartScan(filters, scanSettings, _scannerCallback);
                    _isScanning = true;
                    return;

                }
                else
                {
                    if (addAllMatchSpec)
                    {
                        ScanSettings.Builder scanSettingsBuilded = new ScanSettings.Builder();
                        scanSettingsBuilded.SetScanMode(Android.Bluetooth.LE.ScanMode.Balanced);
                        scanSettingsBuilded.SetCallbackType(ScanCallbackType.AllMatches);


                        ScanSettings scanSettings = scanSettingsBuilded.Build();

                        if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                        {
                            if (filters.Count < 1)
                            {
                                filters.Add(new ScanFilter.Builder().Build());
                            }
                        }

                        _adapter.BluetoothLeScanner.StartScan(filters, scanSettings, _scannerCallback);
                        _isScanning = true;
                        return;
                    }
                    else
                    {
                        // Platform defaults with no filters at all, so any filteruuids passed in
                        // are ignored in this mode.
                        _adapter.BluetoothLeScanner.StartScan(_scannerCallback);
                        _isScanning = true;
                        return;
                    }
                } 
                
            }
            else
            {
                // The old API gets neither filters nor settings; every result arrives through
                // OldScannerCallback.OnLeScan.
                _adapter.StartLeScan(_oldScannerCallback);
                _isScanning = true;
            }
           
        }



        /// <summary>
        /// Uses MainViewActivity.Current instead of the application context; Enable and Disable
        /// only request the switch, and the adapter changes state asynchronously afterwards.
        /// </summary>
        public static void EnableBluetooth()
        {
            BluetoothManager manager = (BluetoothManager)MainViewActivity.Current.GetSystemService(Context.BluetoothService);
            BluetoothAdapter adapter = manager.Adapter;
            if (adapter != null)
            {
                 adapter.Enable();
            }
        }


        public static void DisableBluetooth()
        {
            BluetoothManager manager = (BluetoothManager)MainViewActivity.Current.GetSystemService(Context.BluetoothService);
            BluetoothAdapter adapter = manager.Adapter;
            if (adapter != null)
            {
                adapter.Disable();
            }
        }

        /// <summary>
        /// False also when the device has no Bluetooth adapter at all.
        /// </summary>
        public static bool GetBluetoothStatus()
        {
            BluetoothManager manager = (BluetoothManager)MainViewActivity.Current.GetSystemService(Context.BluetoothService);
            BluetoothAdapter adapter = manager.Adapter;
            if (adapter != null)
            {
                return adapter.IsEnabled;
            }
            return false;
        }

        /// <summary>
        /// Exceptions from the stop call are swallowed, for example when no LE scanner is available
        /// because the adapter is off. A switched-off adapter only marks _detectedBLEDisabled; a
        /// failure reported during the scan then triggers either an adapter restart or an
        /// exception, depending on _adapterResetOnError.
        /// </summary>
        protected void BLEInternalStopScan()
        {
            try
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    _adapter.BluetoothLeScanner.StopScan(_scannerCallback);
                }
                else
                {
                    _adapter.StopLeScan(_oldScannerCallback);
                }
                
            }catch(Exception)
            { 

            }
            
            // When the adapter is off a pending scan failure is dropped, because restarting an
            // adapter that is off has no point.
            if (!_adapter.IsEnabled)
            {
                _lastScanFail = false;
                _detectedBLEDisabled = true;
                return;
            }
            
            if (_lastScanFail)
            {
                _lastScanFail = false;

                if (_adapterResetOnError)
                {
                    // The flag makes the next ConnectToDevice drop all connections, since GATT
                    // objects from before the restart are not reused.
                    _detectedBLEDisabled = true;
                    _adapter.Disable();
                    System.Threading.Thread.Sleep(_sleepAdapterReset);
                    _adapter.Enable();
                    System.Threading.Thread.Sleep(_sleepAdapterReset);
                }
                else
                {
                    throw new Exception("BluetoothLEManager: BLEInternalStopScan: Adapter restart error");
                }
            }
        }

        /// <summary>
        /// Plain payloads for the events; the Gatt field lets a handler work on the connection
        /// directly without looking it up.
        /// </summary>
        public class DeviceDiscoveredEventArgs : EventArgs
        {
            public BluetoothDevice Device;
        }
        public class DeviceConnectionEventArgs : EventArgs
        {
            public BluetoothDevice Device;
        }
        public class ServiceDiscoveredEventArgs : EventArgs
        {
            public BluetoothDevice Device;
            public BluetoothGatt Gatt;
        }
        /// <summary>
        /// For notifications from OnCharacteristicChanged the Status is always Success; for reads
        /// it is the status the stack reported.
        /// </summary>
        public class CharacteristicReadEventArgs : EventArgs
        {
            public BluetoothDevice Device;
            public BluetoothGatt Gatt;
            public BluetoothGattCharacteristic Characteristic;
            public GattStatus Status; 
        }
        public class CharacteristicWriteEventArgs : EventArgs
        {
            public BluetoothDevice Device;
            public BluetoothGatt Gatt;
            public BluetoothGattCharacteristic Characteristic;
            public GattStatus Status;
        }

        /// <summary>
        /// Only one field is filled per result: scanRecord by the Lollipop scanner, scanRecordOld
        /// with the raw advertisement bytes by the older one.
        /// </summary>
        public class ScanRecordsObject
        {
            public ScanRecord scanRecord = null;
            public byte[] scanRecordOld = null;

        }


        protected class OldScannerCallback : Java.Lang.Object, BluetoothAdapter.ILeScanCallback
        {
            BluetoothLEManager _parent;
            public OldScannerCallback(BluetoothLEManager parent)
            {
                _parent = parent;
            }

            /// <summary>
            /// The latest record per address is stored on every result, but a device is added to
            /// the list and announced only the first time its address appears in a scan; handlers
            /// run on the callback thread while the list lock is held.
            /// </summary>
            public void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord)
            {
                ScanRecordsObject o = new ScanRecordsObject();
                o.scanRecordOld = scanRecord;
                lock (_parent._discoveredDevices)
                {
                    _parent._discoveredDevicesResults[device.Address] = o;

                    bool flagPresent = false;
                    foreach (BluetoothDevice checkDevice in _parent._discoveredDevices)
                    {
                        if (device.Address == checkDevice.Address)
                        {
                            flagPresent = true;
                            break;
                        }
                    }
                    if (!flagPresent)
                    {
                        _parent._discoveredDevices.Add(device);
                        _parent.EventDeviceDiscovered(this, new DeviceDiscoveredEventArgs() { Device = device });
                    }
                }
                
            }
            
        }
        protected class ScannerCallback : ScanCallback
        {
            BluetoothLEManager _parent;
            public ScannerCallback(BluetoothLEManager parent)
            {
                _parent = parent;
            }

            /// <summary>
            /// Only sets a flag; the adapter restart or exception happens later, in the next
            /// BLEInternalStopScan, and _isScanning stays true until then.
            /// </summary>
            public override void OnScanFailed(ScanFailure errorCode)
            {
                _parent._lastScanFail = true;
            }

            /// <summary>
            /// Same handling as the old callback: the record is replaced on each result, while the
            /// device is added and the event raised only on the first sighting of its address.
            /// </summary>
            public override void OnScanResult(ScanCallbackType callbackType, ScanResult result)
            {
                ScanRecordsObject o = new ScanRecordsObject();
                o.scanRecord = result.ScanRecord;
                lock (_parent._discoveredDevices)
                {
                    _parent._discoveredDevicesResults[result.Device.Address] = o;

                    bool flagPresent = false;
                    foreach (BluetoothDevice checkDevice in _parent._discoveredDevices)
                    {
                        if (result.Device.Address == checkDevice.Address)
                        {
                            flagPresent = true;
                            break;
                        }
                    }
                    if (!flagPresent)
                    {
                        _parent._discoveredDevices.Add(result.Device);
                        _parent.EventDeviceDiscovered(this, new DeviceDiscoveredEventArgs() { Device = result.Device });
                    }
                }
                
            }
            /// <summary>
            /// Batched results are handed to the base class only and are not added to the
            /// discovered list.
            /// </summary>
            public override void OnBatchScanResults(IList<ScanResult> results)
            {
                
                base.OnBatchScanResults(results);
            }
        }
        protected class GattCallback : BluetoothGattCallback
        {

            protected BluetoothLEManager _parent;
            public GattCallback(BluetoothLEManager parent) {
                _parent = parent;
            }

            /// <summary>
            /// Any state callback marks the stack as responsive, which blocks the restart toast.
            /// Only Connected and Disconnected are handled; the status argument is not read, so
            /// newState alone decides.
            /// </summary>
            public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
            {
                base.OnConnectionStateChange(gatt, status, newState);
                _parent.callbackInactive = false;


                switch(newState)
                {
                    case ProfileState.Disconnected: //Disconnected
                        {
                            // The GATT object stays in _deviceToGattDevices, so a later
                            // ConnectToDevice reuses it with Connect; PulseAll wakes
                            // DisconnectDeviceWait, which loops until the device leaves
                            // _proccessingDevices.
                            lock (_parent._lockBluetoothObjectGatt)
                            {
                                _parent.pairedDeviceVisibleInScan = false;
                                _parent._connectedDevices.Remove(gatt.Device);
                                _parent._proccessingDevices.Remove(gatt.Device);
                                _parent.EventDeviceDisconnected(this, new DeviceConnectionEventArgs() { Device = gatt.Device });
                                System.Threading.Monitor.PulseAll(_parent._lockBluetoothObjectGatt);
                            }
                    
                        }
                        break;
                    case ProfileState.Connected: //Connected
                        {
                            lock (_parent._lockBluetoothObjectGatt)
                            {
                                if (_parent._controlConnectionParams && Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                                {
                                    gatt.RequestConnectionPriority(_parent._controlConnectionParamsP);
                                }

                                if (_parent._controlConnectionParamsPMTU > 0 && Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                                {
                                    gatt.RequestMtu(_parent._controlConnectionParamsPMTU);
                                }
                                

                                // A connection that comes up without ConnectToDevice, for example
                                // through autoConnect, is entered in both dictionaries too;
                                // resetting the retry count makes the next run of connect attempts
                                // start with autoConnect false.
                                _parent._connectedDevices[gatt.Device] = gatt;
                                _parent._proccessingDevices[gatt.Device] = gatt;
                                _parent._deviceToGattDevicesRetryConnect[gatt.Device.Address] = 0;

                                _parent.EventDeviceConnected(this, new DeviceConnectionEventArgs() { Device = gatt.Device });

                                System.Threading.Monitor.PulseAll(_parent._lockBluetoothObjectGatt);
                            }

                            // Discovery starts outside the lock. The error entry is removed before
                            // the cache refresh, so the refresh runs once per recorded failure,
                            // and its own failure is ignored.
                            if (_parent._autoDiscoveryServices)
                            {
                                if (_parent._macToIOPermamentError.ContainsKey(gatt.Device.Address) && _parent._macToIOPermamentError[gatt.Device.Address])
                                {
                                    _parent._macToIOPermamentError.Remove(gatt.Device.Address);
                                    try
                                    {
                                        gatt.Class.GetMethod("refresh").Invoke(gatt);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                gatt.DiscoverServices();
                            }

                            
                            
                        }
                        break;
                }

            }

            /// <summary>
            /// The status is not checked. Each characteristic gets a fresh lock object, replacing
            /// any from an earlier discovery, and the blocking read and write methods need these
            /// entries to run.
            /// </summary>
            public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
            {
                base.OnServicesDiscovered(gatt, status);

                lock(_parent._lockBluetoothObjectGatt)
                {
                    try
                    {
                        foreach (BluetoothGattService service in gatt.Services)
                        {
                            foreach (BluetoothGattCharacteristic chr in service.Characteristics)
                            {
                                _parent._lockBluetoothGattCharacteristic[chr] = new Object();
                            }
                        }
                    }catch(Exception)
                    {

                    }
                    // A completed discovery counts as a working connection, so the other-phone
                    // flag no longer blocks the restart toast.
                    _parent.disconnectedByOtherPhone = false;
                    _parent.EventServiceDiscovered(this, new ServiceDiscoveredEventArgs() { Device = gatt.Device, Gatt = gatt });
                    System.Threading.Monitor.PulseAll(_parent._lockBluetoothObjectGatt);
                }
                
            }
            /// <summary>
            /// A notification counts as a successful read: the flag is set to true so a blocking
            /// read or WriteDataBlockAndRead waiting on this characteristic returns the notified
            /// value.
            /// </summary>
            public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
            {
                base.OnCharacteristicChanged(gatt, characteristic);

                lock(_parent._lockBluetoothGattCharacteristic[characteristic])
                {
                    _parent._readLockBluetoothGattCharacteristic[characteristic] = true;
                    System.Threading.Monitor.PulseAll(_parent._lockBluetoothGattCharacteristic[characteristic]);
                }


                _parent.EventGattCharacteristicRead(this, new CharacteristicReadEventArgs() { Device = gatt.Device, Gatt = gatt, Characteristic = characteristic, Status = GattStatus.Success });
            }
            /// <summary>
            /// The flag holds the success of the read for the blocking caller; a failure also marks
            /// the address so the next connect refreshes the GATT cache.
            /// </summary>
            public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
            {
                base.OnCharacteristicRead(gatt, characteristic, status);

                lock (_parent._lockBluetoothGattCharacteristic[characteristic])
                {
                    _parent._readLockBluetoothGattCharacteristic[characteristic] = status == GattStatus.Success;
                    System.Threading.Monitor.PulseAll(_parent._lockBluetoothGattCharacteristic[characteristic]);
                }

                if (status != GattStatus.Success)
                {
                    _parent._macToIOPermamentError[gatt.Device.Address] = true;
                }

                _parent.EventGattCharacteristicRead(this, new CharacteristicReadEventArgs() { Device = gatt.Device, Gatt = gatt, Characteristic = characteristic, Status = status });
            }
            /// <summary>
            /// Same pattern as the read callback, but it sets the write flag that WriteDataBlock
            /// and WriteDataBlockAndRead wait for.
            /// </summary>
            public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
            {
                base.OnCharacteristicWrite(gatt, characteristic, status);

                lock (_parent._lockBluetoothGattCharacteristic[characteristic])
                {
                    _parent._writeLockBluetoothGattCharacteristic[characteristic] = status == GattStatus.Success;
                    System.Threading.Monitor.PulseAll(_parent._lockBluetoothGattCharacteristic[characteristic]);
                }

                if (status != GattStatus.Success)
                {
                    _parent._macToIOPermamentError[gatt.Device.Address] = true;
                }

                _parent.EventGattCharacteristicWrite(this, new CharacteristicWriteEventArgs() { Device = gatt.Device, Gatt = gatt, Characteristic = characteristic, Status = status });
            }
        }


        /// <summary>
        /// Ends the timed run of connect attempts, so the next connect starts a new one-minute
        /// window.
        /// </summary>
        public void ResetStartConnectionTimestamp()
        {
            startConnectingTimestamp = DateTime.MinValue;
        }
        /// <summary>
        /// Disconnects the device first, then either reconnects its kept GATT object or creates one
        /// with ConnectGatt. It returns true once the request is sent; the connection itself is
        /// announced later by EventDeviceConnected. It returns false only when Bluetooth is off,
        /// and throws when the device is still being processed after the disconnect.
        /// </summary>
        public bool ConnectToDevice(BluetoothDevice device,bool fullCloseAndClearCacheBLE)
        {
            deviceVisibleInAdvertiseData = false;

            if (!IsBluetoothEnabled())
            {
                startConnectingTimestamp = DateTime.MinValue;
                DisconnectAllClearAllWaitAndClearCacheBLEInternal();
                return false;
            }
            
            if (_detectedBLEDisabled)
            {
                _detectedBLEDisabled = false;
                DisconnectAllClearAllWaitAndClearCacheBLEInternal();
            }
            // With fullCloseAndClearCacheBLE false a kept GATT object survives only for a device
            // that was not being processed, because DisconnectDeviceWait closes the GATT of a
            // processed device either way.
            DisconnectDeviceWait(device, fullCloseAndClearCacheBLE);
            lock (_lockBluetoothObjectGatt)
            {
                if (!_proccessingDevices.ContainsKey(device))
                {
                    BluetoothGatt g = null;
                    if (_deviceToGattDevices.ContainsKey(device))
                    {
                        g = _deviceToGattDevices[device];
                        g.Connect();
                       
                    }
                    else
                    {
                        if (startConnectingTimestamp == DateTime.MinValue)
                        {
                            startConnectingTimestamp = DateTime.Now;
                        }

                        CheckShouldShowBluetoothProblemDialog();

                        bool fixedRenewByDestroyAutoRewejest = false;

                        // Stays true until any OnConnectionStateChange arrives, so the next
                        // attempt can tell that this one got no answer.
                        this.callbackInactive = true;
                        if (!_deviceToGattDevicesRetryConnect.ContainsKey(device.Address))
                        {
                            _deviceToGattDevicesRetryConnect[device.Address] = 0;
                        }
                        // autoConnect is true only for even counts above zero: attempts with
                        // counts 0 and 1 use false, 2 uses true, 3 uses false and 4 uses true.
                        if (_deviceToGattDevicesRetryConnect[device.Address] > 0 &&  _deviceToGattDevicesRetryConnect[device.Address]%2==0)
                        {
                            fixedRenewByDestroyAutoRewejest = true;
                        }

                        if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                        {
                            g = device.ConnectGatt(_applicationContext, fixedRenewByDestroyAutoRewejest, _gattCallback, BluetoothTransports.Auto, ScanSettingsPhy.LeCoded);
                        }
                        else if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop && Build.VERSION.SdkInt < BuildVersionCodes.O)
                        {
                            g = device.ConnectGatt(_applicationContext, fixedRenewByDestroyAutoRewejest, _gattCallback, paramBluetoothTransportsTypeConnect);
                        }
                        else
                        {
                            g = device.ConnectGatt(_applicationContext, fixedRenewByDestroyAutoRewejest, _gattCallback);
                        }


                        // The count rises only for new ConnectGatt calls, not for reconnects
                        // through a kept GATT object.
                        _deviceToGattDevices[device] = g;
                        _deviceToGattDevicesRetryConnect[device.Address] = _deviceToGattDevicesRetryConnect[device.Address] + 1;
                    }
                    // Both branches mark the device as processing, which makes a second
                    // ConnectToDevice without a disconnect throw.
                    _proccessingDevices[device] = g;
                }
                else
                {
                    throw new Exception("BluetoothLEManager: ConnectToDevice: Trying to double connect");
                }
            }
            return true;
        }

        private volatile bool callbackInactive = false;
        /// <summary>
        /// Calls MakeRestartToast only when a connect run is being timed, the previous attempt got
        /// no state callback, the device was seen in scans on at least two attempts in a row, it
        /// was not seen in advertisement data, no other-phone disconnect was reported, and a minute
        /// has passed. Example: the first attempt at 0 s starts the clock, and an attempt at 65 s
        /// meeting the rest shows the toast and resets the clock.
        /// </summary>
        private void CheckShouldShowBluetoothProblemDialog()
        {
            if(pairedDeviceVisibleInScan)
            {
                scanTryAfterDeviceVisible++;
            }else
            {
                scanTryAfterDeviceVisible = 0;
            }

            if (startConnectingTimestamp != DateTime.MinValue && callbackInactive && pairedDeviceVisibleInScan && scanTryAfterDeviceVisible >= 2 && !deviceVisibleInAdvertiseData && !disconnectedByOtherPhone && DateTime.Now - startConnectingTimestamp >= TimeSpan.FromMinutes(1))
            {
                startConnectingTimestamp = DateTime.MinValue;

                BluetoothAndLocalizationToast.MakeRestartToast();
            }
        }


        /// <summary>
        /// Holds the connection lock throughout; each Monitor.Wait releases it so GattCallback can
        /// remove the device and pulse. fullCloseAndClearCacheBLE is read only for a device that is
        /// not being processed, while a processed device has its GATT closed whenever
        /// forceCloseGattAfterDisconnectGatt is true, as it is by default.
        /// </summary>
        public void DisconnectDeviceWait(BluetoothDevice device, bool fullCloseAndClearCacheBLE)
        {
            lock (_lockBluetoothObjectGatt)
            {
                //Check if device is being processed
                if (!_proccessingDevices.ContainsKey(device))
                {
                    _connectedDevices.Remove(device); //Prevenet asymetric listing
                    _proccessingDevices.Remove(device); //Prevenet asymetric listing

                    if (fullCloseAndClearCacheBLE)
                    {
                        if (_deviceToGattDevices.ContainsKey(device))
                        {
                            BluetoothGatt devg = _deviceToGattDevices[device];

                            if (_removeBondTrickTmpBLEPreventHang) //Cięzka sprawa trochę narazie usunięte
                            {
                                try
                                {
                                    device.Class.GetMethod("removeBond").Invoke(device);
                                }
                                catch (Exception) { }
                            }
                                

                            try
                            {
                                devg.Disconnect();
                            }catch(Exception) { }


                            if (forceCloseGattAfterDisconnectGatt)
                            {
                                try
                                {
                                    devg.Close(); //FORCE CLOSE
                                }
                                catch (Exception) { }
                                _deviceToGattDevices.Remove(device);
                            }
                        }
                    }

                    return;
                }
                // From here the device is being processed: Disconnect is sent and the method waits
                // for the Disconnected callback to remove it from _proccessingDevices.
                BluetoothGatt g = null;
                if (_removeBondTrickTmpBLEPreventHang) //Cięzka sprawa trochę narazie usunięte
                {
                    try
                    {
                        device.Class.GetMethod("removeBond").Invoke(device);
                    }
                    catch (Exception) { }
                }
                try
                {
                    g = _proccessingDevices[device];
                    g.Disconnect();
                }
                catch (Exception) {
                }

                if (_connectedDevices.ContainsKey(device))
                {
                    //jeżeli connected and proccesing
                    //2 statusy wymagane
                    System.Threading.Monitor.Wait(_lockBluetoothObjectGatt, _waitForCloseTime);
                }
                else
                {
         
                    // A device that never reported Connected may never get a Disconnected
                    // callback, so after one wait it is removed by hand.
                    System.Threading.Monitor.Wait(_lockBluetoothObjectGatt, _waitForCloseTime);
                    //jeżeli tylko przetwarzany
                    _proccessingDevices.Remove(device);
                }

                // Default timing: one wait of 1000 ms, then 1000 ms waits until 5000 ms have
                // passed, then a second Disconnect and a final 1000 ms wait, roughly 7 s in the
                // worst case.
                DateTime stime = DateTime.Now;
                while(_proccessingDevices.ContainsKey(device))
                {
                    if( DateTime.Now - stime >= TimeSpan.FromMilliseconds(_waitForCloseTimeTimeout))
                    {
                        try
                        {
                            g.Disconnect();
                            System.Threading.Monitor.Wait(_lockBluetoothObjectGatt, _waitForCloseTime);
                            break;
                        }
                        catch (Exception) {
                            break;
                        }
                        
                    }
                    System.Threading.Monitor.Wait(_lockBluetoothObjectGatt, _waitForCloseTime);
                } 
                
       
                // Closing drops the GATT object, so the next ConnectToDevice has to create a new
                // one with ConnectGatt.
                if (forceCloseGattAfterDisconnectGatt)
                {
                    try
                    {
                        g.Close(); //FORCE CLOSE
                    }
                    catch (Exception) { }
                    _deviceToGattDevices.Remove(device);
                }

                // The device is removed from both dictionaries even if no Disconnected callback
                // ever came.
                _connectedDevices.Remove(device);
                _proccessingDevices.Remove(device);
            }
        } 

        //Null if not found
        public BluetoothDevice GetBluetoothDeviceByMAC(String mac)
        {
            // With Bluetooth off every connection is closed and forgotten, and no device is
            // returned.
            if (!IsBluetoothEnabled())
            {
                DisconnectAllClearAllWaitAndClearCacheBLEInternal();
                return null;
            }


            if (_detectedBLEDisabled)
            {
                _detectedBLEDisabled = false;
                DisconnectAllClearAllWaitAndClearCacheBLEInternal();
            }

            try {
                // A malformed MAC makes GetRemoteDevice throw, which is caught and gives null; a
                // well-formed MAC returns a device object whether or not it is in range.
                if (_macToDeviceDevices.ContainsKey(mac))
                {
                    return _macToDeviceDevices[mac];
                }
                else
                {
                    BluetoothDevice device=_adapter.GetRemoteDevice(mac);
                    _macToDeviceDevices[mac] = device;
                    return device;
                }
                
            } catch(Exception) {
                return null;
            }

        }
        
        /// <summary>
        /// Disconnects every processing device from a snapshot taken under the lock, because
        /// DisconnectDeviceWait changes the dictionary. The characteristic lock maps are cleared
        /// even on failure, so blocking calls fail until services are discovered again.
        /// </summary>
        public void DisconnectAllClearAllWait(bool fullCloseAndClearCacheBLE = false)
        {
            try
            {
                Dictionary<BluetoothDevice, BluetoothGatt> dev;

                lock (_lockBluetoothObjectGatt)
                {
                    dev=new Dictionary<BluetoothDevice, BluetoothGatt>(_proccessingDevices);
                }

                foreach (BluetoothDevice device in dev.Keys)
                {
                    // Each call can block for several seconds, so the whole loop takes about that
                    // long for each device still connected.
                    DisconnectDeviceWait(device, fullCloseAndClearCacheBLE); //Disconect wait aktualizuje procesing stuff:)
                }
            }
            catch (Exception) { }
            finally
            {
                lock (_lockBluetoothObjectGatt)
                {
                    _lockBluetoothGattCharacteristic.Clear();
                    _readLockBluetoothGattCharacteristic.Clear();
                    _writeLockBluetoothGattCharacteristic.Clear();
                }
            }

            // Devices that were not being processed still have their kept GATT objects
            // disconnected here, and closed only while forceCloseGattAfterDisconnectGatt is true.
            if (fullCloseAndClearCacheBLE)
            {
                try
                {
                    Dictionary<BluetoothDevice, BluetoothGatt> g;
                    lock (_lockBluetoothObjectGatt)
                    {
                        g = new Dictionary<BluetoothDevice, BluetoothGatt>(_deviceToGattDevices);
                    }

                    foreach (BluetoothDevice device in g.Keys)
                    {
                        BluetoothGatt devg = g[device];

                        if (_removeBondTrickTmpBLEPreventHang) //Cięzka sprawa trochę narazie usunięte
                        {
                            try
                            {
                                device.Class.GetMethod("removeBond").Invoke(device);
                            }
                            catch (Exception) { }

                        }
                        try
                        {
                            devg.Disconnect();
                        }
                        catch(Exception) { }
                        

                        if (forceCloseGattAfterDisconnectGatt)
                        {
                            try
                            {
                                devg.Close(); //FORCE CLOSE
                            }
                            catch (Exception) { }
                            _deviceToGattDevices.Remove(device);
                        }
                    }
                }
                catch (Exception) { }

            }
            
        }


        /// <summary>
        /// Works like DisconnectAllClearAllWait(true), except that every kept GATT object is closed
        /// whatever forceCloseGattAfterDisconnectGatt says, and the MAC cache is emptied at the
        /// end.
        /// </summary>
        public void DisconnectAllClearAllWaitAndClearCacheBLEInternal()
        {
            try
            {
                Dictionary<BluetoothDevice, BluetoothGatt> dev;

                lock (_lockBluetoothObjectGatt)
                {
                    dev = new Dictionary<BluetoothDevice, BluetoothGatt>(_proccessingDevices);
                }

                foreach (BluetoothDevice device in dev.Keys)
                {
                    DisconnectDeviceWait(device, true); //Disconect wait aktualizuje procesing stuff:)
                }
            }
            catch (Exception) { }
            finally
            {
                lock (_lockBluetoothObjectGatt)
                {
                    _lockBluetoothGattCharacteristic.Clear();
                    _readLockBluetoothGattCharacteristic.Clear();
                    _writeLockBluetoothGattCharacteristic.Clear();
                }
                
            }


                try
                {
                    Dictionary<BluetoothDevice, BluetoothGatt> g;
                    lock (_lockBluetoothObjectGatt)
                    {
                        g = new Dictionary<BluetoothDevice, BluetoothGatt>(_deviceToGattDevices);
                    }

                    foreach (BluetoothDevice device in g.Keys)
                    {
                        BluetoothGatt devg = g[device];
                        if (_removeBondTrickTmpBLEPreventHang) //Cięzka sprawa trochę narazie usunięte
                        {
                            try
                            {
                                device.Class.GetMethod("removeBond").Invoke(device);
                            }
                            catch (Exception) { }

                        }

                        try
                        {
                            devg.Disconnect();
                        }catch (Exception) { }

                        
                        try {
                            devg.Close();
                        }
                        catch (Exception) { }
                        _deviceToGattDevices.Remove(device);

                    }
                }
                    catch (Exception) { }

                // Later lookups by MAC then fetch new device objects from the adapter.
                _macToDeviceDevices.Clear();
        }
        

        /// <summary>
        /// True means the request was handed to the device's GATT object, not that discovery
        /// succeeded; a device missing from _connectedDevices throws inside and gives false, and
        /// the result arrives through EventServiceDiscovered.
        /// </summary>
        public bool DiscoverServices(BluetoothDevice device)
        {
            if (!IsBluetoothEnabled())
            {
                return false;
            }
            lock (_lockBluetoothObjectGatt)
            {
               
                try
                {
                    _connectedDevices[device].DiscoverServices();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            
        }

        /// <summary>
        /// Looks only in the services cached by the last discovery; an unknown device or a
        /// malformed UUID string also gives false.
        /// </summary>
        public bool checkExistsService(BluetoothDevice device, String s)
        {
            try
            {
                BluetoothGatt g = _connectedDevices[device];

                BluetoothGattService service = g.GetService(UUID.FromString(s));
                return service!=null;
            }catch(Exception)
            {

            }
            return false;
        }

        /// <summary>
        /// A missing service makes GetCharacteristic fail on null, which is caught, so every
        /// missing piece leads to false.
        /// </summary>
        public bool checkExistsServiceCharacteristic(BluetoothDevice device, String s, String c)
        {
            try {
                BluetoothGatt g = _connectedDevices[device];
                BluetoothGattService service = g.GetService(UUID.FromString(s));
                BluetoothGattCharacteristic character = service.GetCharacteristic(UUID.FromString(c));
                return character!=null;
            }catch(Exception)
            {

            }
            return false;
        }
        

        /// <summary>
        /// Turns notifications on or off in two steps: the local flag lets notifications reach
        /// OnCharacteristicChanged, and the descriptor write tells the device. A characteristic
        /// without that descriptor fails after the local flag has already been changed, and the
        /// result is false.
        /// </summary>
        public bool EnableNotification(BluetoothDevice device, String s, String c, bool st)
        {
            if (!IsBluetoothEnabled())
            {
                return false;
            }
            try
            {
                // The standard client characteristic configuration descriptor UUID.
                String descriptorUUID = "00002902-0000-1000-8000-00805f9b34fb";

                BluetoothGatt g = _connectedDevices[device];

                BluetoothGattService service = g.GetService(UUID.FromString(s));

                BluetoothGattCharacteristic character = service.GetCharacteristic(UUID.FromString(c));

                g.SetCharacteristicNotification(character, st);
                
                
                // The characteristic's own descriptor, as the device reported it, is written.
                // Returning true only means the write was queued, not that the device accepted it.
                BluetoothGattDescriptor descriptor = character.GetDescriptor(UUID.FromString(descriptorUUID));
                if (st)
                {
                    List<byte> values = new List<byte>();
                    values.AddRange(BluetoothGattDescriptor.EnableNotificationValue);
                    descriptor.SetValue(values.ToArray());
                } else
                {
                    List<byte> values = new List<byte>();
                    values.AddRange(BluetoothGattDescriptor.DisableNotificationValue);
                    descriptor.SetValue(values.ToArray());
                }
                
                g.WriteDescriptor(descriptor);
                return true;
            }catch(Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Sends the read and returns at once; the value arrives only through
        /// EventGattCharacteristicRead, and any failure here passes silently.
        /// </summary>
        public void ReadData(BluetoothDevice device, String s, String c)
        {
            if (!IsBluetoothEnabled())
            {
                return;
            }
            try
            {
                BluetoothGatt g = _connectedDevices[device];

                BluetoothGattService service = g.GetService(UUID.FromString(s));

                BluetoothGattCharacteristic character = service.GetCharacteristic(UUID.FromString(c));

                g.ReadCharacteristic(character);
            } catch (Exception)
            {
            }
        }

        /// <summary>
        /// The value is set on the characteristic object the GATT shares, then written; the outcome
        /// arrives only through EventGattCharacteristicWrite.
        /// </summary>
        public void WriteData(BluetoothDevice device, String s, String c, Byte[] data)
        {
            if (!IsBluetoothEnabled())
            {
                return;
            }
            try
            {
                BluetoothGatt g = _connectedDevices[device];

                BluetoothGattService service = g.GetService(UUID.FromString(s));

                BluetoothGattCharacteristic character = service.GetCharacteristic(UUID.FromString(c));

                character.SetValue(data);

                g.WriteCharacteristic(character);
            }
            catch (Exception)
            {
            }
        }

        //Blocking API
        public byte[] ReadDataBlock(BluetoothDevice device, String s, String c, int timeout)
        {
            // The result is the characteristic value, or null when Bluetooth is off, the device or
            // characteristic is unknown, the read fails or the timeout runs out.
            if (!IsBluetoothEnabled())
            {
                return null;
            }
            try
            {
                BluetoothGatt g = _connectedDevices[device];

                BluetoothGattService service = g.GetService(UUID.FromString(s));

                BluetoothGattCharacteristic character = service.GetCharacteristic(UUID.FromString(c));

                // Old flags are removed so a stale result is not taken. A flag already present is
                // used without waiting; otherwise the thread waits up to timeout milliseconds,
                // releasing the lock so OnCharacteristicRead or a notification can set the flag
                // and pulse.
                lock (_lockBluetoothGattCharacteristic[character])
                {
                    //ResetChr
                    bool bstate = false;
                    _readLockBluetoothGattCharacteristic.Remove(character);
                    _writeLockBluetoothGattCharacteristic.Remove(character);


                    g.ReadCharacteristic(character);

                    if (_readLockBluetoothGattCharacteristic.ContainsKey(character))
                    { //Maybe events was faster than descriptors written
                        bstate = _readLockBluetoothGattCharacteristic[character];
                    }
                    else
                    {
                        System.Threading.Monitor.Wait(_lockBluetoothGattCharacteristic[character], timeout);
                        if (_readLockBluetoothGattCharacteristic.ContainsKey(character))
                        {
                            bstate = _readLockBluetoothGattCharacteristic[character];
                        }
                    }

                    // Both flags are removed on either outcome, so the next blocking call on this
                    // characteristic starts clean.
                    if (bstate)
                    {
                        _readLockBluetoothGattCharacteristic.Remove(character);
                        _writeLockBluetoothGattCharacteristic.Remove(character);
                        return character.GetValue();
                    }
                    else
                    {
                        _readLockBluetoothGattCharacteristic.Remove(character);
                        _writeLockBluetoothGattCharacteristic.Remove(character);
                        return null;
                    }
                }
            }
            catch (Exception)
            {
            }

            return null;
        }
        public bool WriteDataBlock(BluetoothDevice device, String s, String c, int timeout, Byte[] data)
        {
            if (!IsBluetoothEnabled())
            {
                return false;
            }

            try
            {
                BluetoothGatt g = _connectedDevices[device];

                BluetoothGattService service = g.GetService(UUID.FromString(s));

                BluetoothGattCharacteristic character = service.GetCharacteristic(UUID.FromString(c));

                // Returns true only when OnCharacteristicWrite reports success within timeout
                // milliseconds; after a timeout it returns false even if the write succeeds later,
                // whose result then arrives only as an event.
                lock (_lockBluetoothGattCharacteristic[character])
                {
                    bool bstate = false;

                    _readLockBluetoothGattCharacteristic.Remove(character);
                    _writeLockBluetoothGattCharacteristic.Remove(character);

                    character.SetValue(data);

                    g.WriteCharacteristic(character);

                    if (_writeLockBluetoothGattCharacteristic.ContainsKey(character))
                    { //Maybe events was faster than descriptors written
                        bstate = _writeLockBluetoothGattCharacteristic[character];
                    }
                    else
                    {
                        System.Threading.Monitor.Wait(_lockBluetoothGattCharacteristic[character], timeout);
                        if (_writeLockBluetoothGattCharacteristic.ContainsKey(character))
                        {
                            bstate = _writeLockBluetoothGattCharacteristic[character];
                        }
                    }
                    _readLockBluetoothGattCharacteristic.Remove(character);
                    _writeLockBluetoothGattCharacteristic.Remove(character);

                    return bstate;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }




        /// <summary>
        /// Writes the characteristic and then waits for a notification on that same characteristic;
        /// timeout applies to each phase separately, so the call can block for up to twice the
        /// timeout.
        /// </summary>
        public byte[] WriteDataBlockAndRead(BluetoothDevice device, String s, String c, int timeout, Byte[] data)
        {
            if (!IsBluetoothEnabled())
            {
                return null;
            }
            try
            {
                BluetoothGatt g = _connectedDevices[device];

                BluetoothGattService service = g.GetService(UUID.FromString(s));

                BluetoothGattCharacteristic character = service.GetCharacteristic(UUID.FromString(c));

                lock (_lockBluetoothGattCharacteristic[character])
                {
                    bool bstate = false;

                    _readLockBluetoothGattCharacteristic.Remove(character);
                    _writeLockBluetoothGattCharacteristic.Remove(character);

                    character.SetValue(data);

                    g.WriteCharacteristic(character);

                    if (_writeLockBluetoothGattCharacteristic.ContainsKey(character))
                    { //Maybe events was faster than descriptors written
                        bstate = _writeLockBluetoothGattCharacteristic[character];
                    }
                    else
                    {
                        System.Threading.Monitor.Wait(_lockBluetoothGattCharacteristic[character], timeout);
                        if (_writeLockBluetoothGattCharacteristic.ContainsKey(character))
                        {
                            bstate = _writeLockBluetoothGattCharacteristic[character];
                        }
                    }
                    // Only the write flag is cleared after the write: a notification that came
                    // with the write confirmation keeps its read flag for the read phase below.
                    // No read request is sent, so the value has to come from a notification.
                    _writeLockBluetoothGattCharacteristic.Remove(character);



                    if (!bstate)
                    {
                        return null;
                    }

                    // The second wait needs a notification arriving through
                    // OnCharacteristicChanged, so notifications must have been switched on with
                    // EnableNotification beforehand.
                    bstate = false;
                    if (_readLockBluetoothGattCharacteristic.ContainsKey(character))
                    { //Maybe events was faster than descriptors written
                        bstate = _readLockBluetoothGattCharacteristic[character];
                    }
                    else
                    {
                        System.Threading.Monitor.Wait(_lockBluetoothGattCharacteristic[character], timeout);
                        if (_readLockBluetoothGattCharacteristic.ContainsKey(character))
                        {
                            bstate = _readLockBluetoothGattCharacteristic[character];
                        }
                    }

                    if (bstate)
                    {
                        _readLockBluetoothGattCharacteristic.Remove(character);
                        _writeLockBluetoothGattCharacteristic.Remove(character);
                        return character.GetValue();
                    }
                    else
                    {
                        _readLockBluetoothGattCharacteristic.Remove(character);
                        _writeLockBluetoothGattCharacteristic.Remove(character);
                        return null;
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }


        /// <summary>
        /// Writes cw, then sleeps the full timeout as a pause for the device, then sends an
        /// explicit read of cr; both blocking calls use _waitForReadWriteCHRTimeout. With timeout
        /// 200 the call can take up to 1000 + 200 + 1000 ms, and it returns null at once if the
        /// write fails.
        /// </summary>
        public byte[] WriteDataBlockAndRead(BluetoothDevice device, String s, String cr, String cw,  int timeout, Byte[] data)
        {
            if (WriteDataBlock(device, s, cw, _waitForReadWriteCHRTimeout,data))
            {
                System.Threading.Thread.Sleep(timeout);
                return ReadDataBlock(device, s, cr, _waitForReadWriteCHRTimeout);
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Stored by Init and passed to ConnectGatt as its context.
        /// </summary>
        protected volatile Context _applicationContext;

        /// <summary>
        /// Fetches the advertiser from the default adapter only once, and does nothing while it is
        /// null or _adapter is off, so Init must have run first. Any running advertisement is
        /// stopped before a non-connectable one starts with new data, and IsAdvertising turns true
        /// before the platform confirms.
        /// </summary>
        public void StartAdvertise(ManufacturerInfo info)
        {
            if (_advertiser == null)
            {
                _advertiser = BluetoothAdapter.DefaultAdapter.BluetoothLeAdvertiser;
            }

            if (_advertiser != null && _adapter.IsEnabled)
            {
                StopAdvertise();
                AdvertiseSettings.Builder settingsBuilder = new AdvertiseSettings.Builder();
                settingsBuilder.SetAdvertiseMode(AdvertiseMode.LowLatency);
                settingsBuilder.SetTxPowerLevel(AdvertiseTx.PowerHigh);
                settingsBuilder.SetConnectable(false);
                AdvertiseSettings settings = settingsBuilder.Build();
                _advertiseCallback = new EvnovexAdvertiseCallback(this, true);
                _advertiser.StartAdvertising(settings, PreprareAdvertiseData(info), _advertiseCallback);
                IsAdvertising = true;
            }
        }

        /// <summary>
        /// When no callback exists yet, a new one is created only so StopAdvertising has an
        /// argument; IsAdvertising turns false even when no advertiser is available.
        /// </summary>
        public void StopAdvertise()
        {


            if (_advertiser == null)
            {
                _advertiser = BluetoothAdapter.DefaultAdapter.BluetoothLeAdvertiser;
            }
                

            if (_advertiseCallback == null)
            {
                _advertiseCallback = new EvnovexAdvertiseCallback(this, false);
            }
            IsAdvertising = false;
            // The advertiser is null while Bluetooth is off or when the phone cannot advertise.
            _advertiser?.StopAdvertising(_advertiseCallback);
        }

        /// <summary>
        /// Restarts advertising with the new data, since StartAdvertise stops the running
        /// advertisement first.
        /// </summary>
        public void UpdateAdvertiseData(ManufacturerInfo info)
        {
            StartAdvertise(info);
        }

        /// <summary>
        /// The device name is left out, so the manufacturer bytes from info.GetBytes() get the
        /// advertisement's limited space to themselves.
        /// </summary>
        private AdvertiseData PreprareAdvertiseData(ManufacturerInfo info)
        {

            AdvertiseData.Builder dataBuilder = new AdvertiseData.Builder();
            dataBuilder.AddManufacturerData(1, info.GetBytes());
            dataBuilder.SetIncludeDeviceName(false);
            AdvertiseData data = dataBuilder.Build();
            return data;
        }

        /// <summary>
        /// OnStartSuccess sets IsAdvertising to the flag given at construction; StartAdvertise
        /// passes only instances built with true to StartAdvertising.
        /// </summary>
        private class EvnovexAdvertiseCallback : AdvertiseCallback
        {
            private BluetoothLEManager _parent;
            private bool _startAdvertise;

            public EvnovexAdvertiseCallback(BluetoothLEManager parent, bool startAdvertise)
            {
                _parent = parent;
                _startAdvertise = startAdvertise;
            }

            public override void OnStartFailure([GeneratedEnum] AdvertiseFailure errorCode)
            {
                _parent.IsAdvertising = false;
                base.OnStartFailure(errorCode);
            }

            public override void OnStartSuccess(AdvertiseSettings settingsInEffect)
            {
                _parent.IsAdvertising = _startAdvertise;
                base.OnStartSuccess(settingsInEffect);
            }
        }


        /// <summary>
        /// Feeds the restart-toast rule: a device seen in advertisement data blocks the toast until
        /// the next ConnectToDevice clears the flag.
        /// </summary>
        public void DeviceVisibleInAdvertise(bool visible)
        {
            deviceVisibleInAdvertiseData = visible;
        }

        /// <summary>
        /// Blocks the restart toast until the next service discovery clears the flag.
        /// </summary>
        public void DisconnectedByOtherPthone()
        {
            disconnectedByOtherPhone = true;
        }
    }
}
