/*
 * Holds one snapshot of the soother settings plus three bookkeeping fields: two version counters
 * and a read flag. Copy overwrites all seventeen fields from another instance. Equals and
 * GetHashCode look only at the fourteen settings fields, so two snapshots that differ only in
 * their counters or the flag count as equal.
 */
namespace SolnoNex.Data
{
    /// <summary>
    /// The app's configuration of the soother, stored as JSON under "mainconf" in the "state"
    /// preferences. The field names are the JSON keys, so they must not change.
    /// </summary>
    public class MainCoreConf
    {
        public string audioTypeConf;
        public int audioTimeProgramConf;
        public int audioLevelConf;
        public bool szumOnOffConf;
        public bool szumisOnOffConf;
        public bool nianiaOnOffConf;
        public bool czujnikSnuOnOffConf;
        public bool alarmOnOffConf;
        public string alarmMelodiaTypeConf;
        public string alarmMelodiaTypeNameConf;
        public bool alarmCzyWibracjaConf;
        public int alarmCzuloscValueSzumisConf;
        public int alarmCzuloscValueNianiaConf;
        public string deviceAddressToBindToConf;
        public int configurationChangeVersionState;
        public int stateChangeVersionState;
        public bool configurationReadedFromDeviceToStorageState;

        /// <summary>
        /// Takes every field of the given configuration.
        /// </summary>
        public void Copy(MainCoreConf conf)
        {
            // conf must not be null, because its fields are read with no check. The string fields
            // end up shared with conf, which is harmless because strings cannot change.
            audioTypeConf = conf.audioTypeConf;
            audioTimeProgramConf = conf.audioTimeProgramConf;
            audioLevelConf = conf.audioLevelConf;
            szumOnOffConf = conf.szumOnOffConf;
            szumisOnOffConf = conf.szumisOnOffConf;
            nianiaOnOffConf = conf.nianiaOnOffConf;
            czujnikSnuOnOffConf = conf.czujnikSnuOnOffConf;
            alarmOnOffConf = conf.alarmOnOffConf;
            alarmMelodiaTypeConf = conf.alarmMelodiaTypeConf;
            alarmMelodiaTypeNameConf = conf.alarmMelodiaTypeNameConf;
            alarmCzyWibracjaConf = conf.alarmCzyWibracjaConf;
            alarmCzuloscValueSzumisConf = conf.alarmCzuloscValueSzumisConf;
            alarmCzuloscValueNianiaConf = conf.alarmCzuloscValueNianiaConf;
            deviceAddressToBindToConf = conf.deviceAddressToBindToConf;
            configurationChangeVersionState = conf.configurationChangeVersionState;
            stateChangeVersionState = conf.stateChangeVersionState;
            configurationReadedFromDeviceToStorageState = conf.configurationReadedFromDeviceToStorageState;
        }

        /// <summary>
        /// Equal when every configuration (...Conf) field matches. The version counters and the
        /// read flag are the app's bookkeeping, not configuration.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The as cast gives null for null or for any other type, and Equals then returns false
            // instead of throwing. The string fields compare by value with ==, and two null
            // strings count as equal.
            MainCoreConf conf = obj as MainCoreConf;
            return conf != null &&
                audioTypeConf == conf.audioTypeConf &&
                audioTimeProgramConf == conf.audioTimeProgramConf &&
                audioLevelConf == conf.audioLevelConf &&
                szumOnOffConf == conf.szumOnOffConf &&
                szumisOnOffConf == conf.szumisOnOffConf &&
                nianiaOnOffConf == conf.nianiaOnOffConf &&
                czujnikSnuOnOffConf == conf.czujnikSnuOnOffConf &&
                alarmOnOffConf == conf.alarmOnOffConf &&
                alarmMelodiaTypeConf == conf.alarmMelodiaTypeConf &&
                alarmMelodiaTypeNameConf == conf.alarmMelodiaTypeNameConf &&
                alarmCzyWibracjaConf == conf.alarmCzyWibracjaConf &&
                alarmCzuloscValueSzumisConf == conf.alarmCzuloscValueSzumisConf &&
                alarmCzuloscValueNianiaConf == conf.alarmCzuloscValueNianiaConf &&
                deviceAddressToBindToConf == conf.deviceAddressToBindToConf;
        }

        public override int GetHashCode()
        {
            // The hash is built from three of the fields that Equals checks, so equal snapshots
            // always hash alike. Concatenation turns a null string into empty text: audioTypeConf
            // "a", audioLevelConf 5 and a null address give "a/5/", the same text and hash as an
            // empty address.
            return (audioTypeConf + "/" + audioLevelConf + "/" + deviceAddressToBindToConf).GetHashCode();
        }
    }
}
