/*
 * Alliance event payload that adds a setting and its integer value. Setting has a public setter,
 * while SettingValue is fixed after construction.
 */
using MeltaTro.Data;

 public class AllianceSettingEventArgs : AllianceEventArgs
 {
     private int settingValue;
     
    public AllianceSettingEventArgs(Alliance alliance, AllianceEventType eventType, AllianceSetting setting, int settingValue)
        : base(alliance, eventType)
    {
        this.Setting = setting;
        this.settingValue = settingValue;
    }

    public AllianceSetting Setting { get; set; }
    public int SettingValue { get { return this.settingValue; } }
}
