/*
 * Coordinates this phone's BLE advertising with advertisements scanned from other phones that
 * carry the same encoded MAC, and decides when to disconnect and which user dialog to show. The
 * connection, background and monitoring setters re-advertise, through IBluetoothScanManaging, a
 * ManufacturerInfo with the current flags, a date-keyed MAC code and a fresh random id. Scanned
 * data arrives as bytes or as a service UUID string and is parsed into ManufacturerInfo. CheckInfo
 * then drops foreign MACs, this phone's own echoed ids and unchanged repeats before it acts. The
 * static ShowDialogs and IsBluetoothEnabled setters reach the most recently constructed instance
 * to clear its dialogs and remembered state.
 */
using System.Collections.Generic;
using ElleVex.Bluetooth.Interface;
using ElleVex.Bluetooth.Mac;
using ElleVex.Bluetooth.Model;
using ElleVex.Bluetooth.Parser;
using ElleVex.Dialog.Interface;
using ElleVex.Utils;

namespace ElleVex.Bluetooth.Manager
{
    public class ScanBleManager
    {
        /// <summary>
        /// Holds every id this instance has advertised or already handled; CheckInfo ignores
        /// incoming data whose id is listed, so the phone does not react to its own echoes. The
        /// list is only cleared when dialogs or Bluetooth are switched off.
        /// </summary>
        private List<string> uuidList = new List<string>();
        private IBluetoothScanManaging _bluetoothScanManagingInterface;
        private List<ManufacturerInfo> manufacturers = new List<ManufacturerInfo>();
        public IUserDialog UserDialog { get; set; }
        private static bool _showDialogs;
        /// <summary>
        /// Holds the last constructed instance; the static setters below act on it alone.
        /// </summary>
        private static ScanBleManager Instance { get; set; }

        public static LogInterface Log { get; set; }
        

        public List<string> UUIDList { get => uuidList; }
        /// <summary>
        /// Turning dialogs off hides and clears the current instance's dialog and forgets its last
        /// info and all recorded ids, but only when that instance has a UserDialog.
        /// </summary>
        public static bool ShowDialogs
        {
            get => _showDialogs;
            set
            {
                _showDialogs = value;
                if (!_showDialogs && Instance != null && Instance.UserDialog != null)
                {
                    Instance.UserDialog.HideDialog();
                    Instance.UserDialog.Clear();
                    Instance.ManufacturerInfo = null;
                    Instance.UUIDList.Clear();
                }
            }
        }

        public bool ShouldConnectAfterDeviceVisibleInScan
        {
            get
            {
                return _shouldConnectAfterDeviceVisibleInScan;
            }
            set
            {
                this._shouldConnectAfterDeviceVisibleInScan = value;
            }
        }

        public ManufacturerInfo ManufacturerInfo { get => _lastManufacturerInfo; set => _lastManufacturerInfo = value; }

        /// <summary>
        /// Setting stores two forms: _mac, the date-keyed code that gets advertised, and
        /// _originalMac, the colon-free hex that incoming codes are checked against. Reading
        /// returns the encoded form.
        /// </summary>
        public string Mac
        {
            get => _mac;
            set
            {
                _mac = LanteVexHashGenerator.EncryptMac(value);
                _originalMac = BluetoothMacAddress.GetLeastSignificantBytes(value);
            } 
        }

        public bool ShouldStop { get; set; }
        /// <summary>
        /// Setting re-advertises with the new flag unless ShouldStop is set, in which case
        /// advertising stops. Entering background also forgets the last info, so the next scan
        /// result counts as a change in CheckInfo.
        /// </summary>
        public bool IsBackgroundMode
        {
            get
            {
                return _isBackgroundMode;
            }
            set
            {
                _isBackgroundMode = value;
                if(ShouldStop)
                {
                    StopAdvertiseData();
                }
                else
                {
                    CheckShouldAdvertise();
                }
                
                if (_isBackgroundMode)
                {
                    _lastManufacturerInfo = null;
                }
            }
        }

        /// <summary>
        /// Re-advertises only when the value actually changes; setting the same value again does
        /// nothing.
        /// </summary>
        public bool IsMonitoringModeOn {
            get => _isMonitoringModeOn; 
            set
            {
                bool isMonitoringModeActual = _isMonitoringModeOn;
                _isMonitoringModeOn = value;
               if (isMonitoringModeActual != _isMonitoringModeOn)
                {
                    CheckShouldAdvertise();
                }
            }
        }

        public bool IsConnecting { get; set; }

        /// <summary>
        /// Every set re-advertises, even when the value is unchanged; becoming connected also hides
        /// any open dialog.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return _isConnected;
            }
            set
            {
                _isConnected = value;
                if (_isConnected && UserDialog != null)
                {
                    UserDialog.HideDialog();
                }
                   
                CheckShouldAdvertise();
            }
        }
        /// <summary>
        /// Entering pair mode hides the dialog and forgets the last info, but only when a
        /// UserDialog is attached.
        /// </summary>
        public bool IsPairMode {
            get => _pairMode;
            set
            {
                _pairMode = value;
                if (value && UserDialog != null)
                {
                    UserDialog.HideDialog();
                    _lastManufacturerInfo = null;
                }
            }
        }

        /// <summary>
        /// Switching Bluetooth off clears the last instance's dialog and remembered state, the same
        /// way turning ShowDialogs off does.
        /// </summary>
        public static bool IsBluetoothEnabled
        {
            get
            {
                return isBluetoothEnabled;
            }
            set
            {
                isBluetoothEnabled = value;
                if (Instance != null && !isBluetoothEnabled && Instance.UserDialog != null)
                {
                    Instance.UserDialog.HideDialog();
                    Instance.UserDialog.Clear();
                    Instance.ManufacturerInfo = null;
                    Instance.UUIDList.Clear();
                }
            }

        }

        private bool _shouldConnectAfterDeviceVisibleInScan;
        /// <summary>
        /// Current 8-hex-digit advertisement id, replaced on every AdvertiseData call.
        /// </summary>
        private string _uUID;
        private string _mac;
        private ManufacturerInfo _lastManufacturerInfo;
        private bool _isBackgroundMode;
        private bool _isConnected;
        private string _originalMac;
        private bool _isMonitoringModeOn;
        private bool _pairMode;
        private static bool isBluetoothEnabled;

        /// <summary>
        /// Plain state refresh: advertises without asking peers to disconnect.
        /// </summary>
        private void CheckShouldAdvertise()
        {
            AdvertiseData(false);
        }

        /// <summary>
        /// Stores mac as given, without encoding, and leaves _originalMac unset, so CheckMac in
        /// CheckInfo matches nothing until the Mac setter is used.
        /// </summary>
        public ScanBleManager(string mac, IBluetoothScanManaging bluetoothScanManagingInterface)
        {
            // The "n" format gives 32 hex digits without hyphens, and the first 8 become the id.
            _uUID = System.Guid.NewGuid().ToString("n").Substring(0, 8);
            _bluetoothScanManagingInterface = bluetoothScanManagingInterface;
            _mac = mac;
            Instance = this;

        }

        /// <summary>
        /// Takes the raw MAC, advertises its date-keyed code and keeps the raw form for matching;
        /// it also links the dialog back to this manager, so userDialog must not be null.
        /// </summary>
        public ScanBleManager(IBluetoothScanManaging bluetoothScanManagingInterface, IUserDialog userDialog, string mac)
        {
            _bluetoothScanManagingInterface = bluetoothScanManagingInterface;
            _uUID = System.Guid.NewGuid().ToString("n").Substring(0, 8);
            UserDialog = userDialog;
            UserDialog.Parent = this;
            _mac = LanteVexHashGenerator.EncryptMac(mac);
            _originalMac = mac;
            Instance = this;
        }

        /// <summary>
        /// The bytes are parsed as JSON by ManufacturerDataParser. When the peer with this mac
        /// reports being connected in background, this phone drops its link, marks that it should
        /// reconnect once the device is seen, and advertises a disconnect request.
        /// </summary>
        public void ReadScanData(string mac, byte[] bytes)
        {
            if (ManufacturerDataParser.ShouldDisconnect(mac, bytes))
            {
                _bluetoothScanManagingInterface.Disconnect();
                _shouldConnectAfterDeviceVisibleInScan = true;
                AdvertiseData(true);
            }
        }

        /// <summary>
        /// Does nothing until a MAC is known. Otherwise it stops any running advertisement, draws a
        /// new id, records it so its echo is ignored, and advertises the current connection,
        /// background and monitoring flags with the given disconnect request.
        /// </summary>
        public void AdvertiseData(bool shouldDisconnect)
        {
            if (_mac != null)
            {
                if (_bluetoothScanManagingInterface.IsAdvertising())
                {
                    _bluetoothScanManagingInterface.StopAdvertise();
                }

                _uUID = System.Guid.NewGuid().ToString("n").Substring(0, 8);

                ManufacturerInfo info = new ManufacturerInfo()
                {
                    Connection = this.IsConnected,
                    IsBackground = _isBackgroundMode,
                    Mac = _mac,
                    ShouldDisconnect = shouldDisconnect,
                    UUID = _uUID,
                    IsMonitoringModeOn = _isMonitoringModeOn
                };

                uuidList.Add(info.UUID);
                _bluetoothScanManagingInterface.StartAdvertise(info);
            }
        }

        public void OnDestroy()
        {
            StopAdvertiseData();
        }

        public void StopAdvertiseData()
        {
            _bluetoothScanManagingInterface.StopAdvertise();
        }

        /// <summary>
        /// True only for a non-empty id that exactly matches a recorded one.
        /// </summary>
        private bool CheckAvertisedList(string uuid)
        {
            return !string.IsNullOrEmpty(uuid) && uuidList.Count > 0 && uuidList.Contains(uuid);
        }

        /// <summary>
        /// Advertises with the disconnect flag set; AdvertiseData would also stop a running
        /// advertisement on its own.
        /// </summary>
        public void SendShouldDisconnect()
        {
            if (_bluetoothScanManagingInterface.IsAdvertising())
            {
                StopAdvertiseData();
            }

            AdvertiseData(true);
        }


        public void CheckManufacturerDataFromScan(byte[] bytes)
        {
            ManufacturerInfo info = GetInfoFromBytes(bytes);
            CheckInfo(info);
        }

        /// <summary>
        /// Filters in this order: null info or foreign MAC, own echoed id, dialogs off, pairing or
        /// connecting, and unchanged data. Only then does it act, and it records the info first so
        /// the same content is not handled twice.
        /// </summary>
        private void CheckInfo(ManufacturerInfo info)
        {
            if(Log != null)
            {
                Log.WriteLog("background mode: " + IsBackgroundMode + " isConnected: " + IsConnected + " showDialogs: " + ShowDialogs + " IsPairMode: " + IsPairMode + " isConnecting: " + IsConnecting);
            }
            
            // CheckMac accepts the peer's code when it matches this MAC encoded with today's key,
            // or with the neighbouring day's key near midnight.
            if (info != null && LanteVexHashGenerator.CheckMac(info.Mac, _originalMac))
            {
                // Reported before the echo and dialog filters, so visibility is signalled for
                // every matching advertisement, repeats included.
                _bluetoothScanManagingInterface.DeviceVisibleInAdvertise(true);
                if (!CheckAvertisedList(info.UUID))//The same data from device should be ignored
                {
                    if (!ShowDialogs)
                    {
                        return;
                    }

                    if (IsPairMode || IsConnecting)
                    {
                        return;
                    }

                    if (Log != null) {
                        Log.WriteLog("My id info: " + info.Mac + " originalMac: " + _originalMac + " info.IsBackgroundMode: " + info.IsBackground + " info.IsConnected: " + info.Connection + " _uUID: " + _uUID + " info.UUID: " + info.UUID + " info.IsMonitoringMode: " + info.IsMonitoringModeOn);
                    }
                    // A null last info never compares equal, so the first matching advertisement
                    // always counts as a change.
                    if (!info.Equals(_lastManufacturerInfo))//we work only by changes
                    {
                        uuidList.Add(info.UUID);
                        info.IsUserInformed = true;
                        _lastManufacturerInfo = info;
                        if (IsConnected)
                        {
                            // Connected in background while the peer asks for the link and
                            // monitoring is off, this phone gives up the connection. _isConnected
                            // is written directly, so the IsConnected setter neither re-advertises
                            // nor hides the dialog.
                            if(IsBackgroundMode && info.ShouldDisconnect && !IsMonitoringModeOn)
                            {
                                _bluetoothScanManagingInterface.Disconnect();
                                _shouldConnectAfterDeviceVisibleInScan = true;
                                if (UserDialog != null)
                                {
                                    UserDialog.ShowDisconnectedByOtherPhoneDialog();
                                }

                                _isConnected = false;
                            }
                        }
                        else if (!IsConnected && !IsBackgroundMode)
                        {
                            // A foreground peer that is connected is prompted to disconnect unless
                            // its id is contained in this phone's current id, which covers the
                            // 4-character id sent in the comma form.
                            if (!info.IsBackground && info.Connection && UserDialog != null)  //if other device (not tab bg) is connected
                            {
                                if (info.UUID == null || !_uUID.Contains(info.UUID))
                                {
                                    UserDialog.ShowShouldDisconnectFromOtherPhone();
                                }
                            }

                            // A background peer in monitoring mode also triggers the disconnect
                            // prompt; otherwise the user is told another phone holds the
                            // connection.
                            if(info.IsBackground && !IsBackgroundMode && UserDialog != null) //other device was sent to bg and is visible
                            {
                                if (info.IsMonitoringModeOn)
                                {
                                    UserDialog.ShowShouldDisconnectFromOtherPhone();
                                    return;
                                }
                                else
                                {
                                        UserDialog.ShowOtherPhoneConnectedUserDialog();
                                }
                                
                            }
                        }
                    }
                }
            }
        }

        public void CheckDataFromServicesUUID(string data)
        {
            ManufacturerInfo info = GetInfoFromString(data);
            CheckInfo(info);
        }

        /// <summary>
        /// Parse failures are swallowed and return null, which CheckInfo ignores.
        /// </summary>
        private ManufacturerInfo GetInfoFromString(string data)
        {
            try {
                if (data != null)
                {
                    return ManufacturerInfo.CreateFromUUIDString(data);
                }
            } catch (System.Exception e)
            {

            }

            return null;

        }

        /// <summary>
        /// The bytes are read as ASCII in the comma-separated form produced by
        /// ManufacturerInfo.GetString; malformed input returns null.
        /// </summary>
        private ManufacturerInfo GetInfoFromBytes(byte[] bytes)
        {
            try
            {
                if (bytes != null)
                {
                    return ManufacturerInfo.CreateFromString(System.Text.Encoding.ASCII.GetString(bytes));
                }
            }
            catch (System.Exception e)
            {

            }

            return null;

        }
    }
}
