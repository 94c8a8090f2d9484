/// <summary>
/// Game configuration: menu screens and in-game model settings.
/// </summary>
public class GalaxyConfig
{
    public class WeaponEquipmentConfig
    {
        /// <summary>
        /// Save-entry key names, one for each gesture: tap, long press, double finger and double
        /// long press.
        /// </summary>
        public string wpTapSaveEntryKey = "EquippedWeaponTap";
        public string wpLongPressSaveEntryKey = "EquippedWeaponLongPress";
        public string wpDoubleFingerSaveEntryKey = "EquippedWeaponDoubleFinger";
        public string wpDoubleLongPressSaveEntryKey = "EquippedWeaponDoubleLongPress";
    }

    public class GraphicLevelConfig
    {
        /// <summary>
        /// Default graphic range is 0 to 5.
        /// </summary>
        public int min;
        public int max = 5;
        /// <summary>
        /// The ideal level is the platform's graphic configuration cast to int, read when this
        /// object is built, which happens when GalaxyConfig.inst is first read.
        /// </summary>
        public int ideal = (int)Valbezo.PlatformBridge.Instance.GraphConfigUsed;
    }

    public class AppScreenConfig
    {
        public WeaponEquipmentConfig wpEquipement = new WeaponEquipmentConfig();
        public GraphicLevelConfig graphics = new GraphicLevelConfig();
    }

    public class InGameModelConfig
    {
        public UIAnchor.Side MoneyPopupSide = UIAnchor.Side.Bottom;
        public float MoneyPopupOffsetXPosition;
        public float MoneyPopupOffsetYPosition;
    }

    private static GalaxyConfig _inst = null;

    public static GalaxyConfig inst
    {
        get
        {
            // Built on the first read and reused afterwards, so its settings last for the whole
            // run.
            if (_inst == null)
            {
                _inst = new GalaxyConfig();
            }
            return _inst;
        }
    }

    public AppScreenConfig appScreen = new AppScreenConfig();
    public InGameModelConfig InGameModel = new InGameModelConfig();

    /// <summary>
    /// Forces the graphic levels used instead of the ones measured on the device.
    /// </summary>
    public void ForceSetGraphicLevelConfig(int min, int max, int ideal)
    {
        // The three values are stored as given; nothing here checks that ideal lies between min
        // and max.
        appScreen.graphics.min = min;
        appScreen.graphics.max = max;
        appScreen.graphics.ideal = ideal;
    }
}
