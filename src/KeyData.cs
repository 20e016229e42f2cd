/*
 * Plain data holder for a key's identifier, number, value, speed and battery readings.
 */
using GeneralLib;

public class KeyData
{
    public string KeyID = "";
    public int KeyNum = 0;
    public string KeyValue = "";
    public double Speed = 0;
    public double BatteryVoltage = 0;
    public int LowBattery = 0;
    public int WarningBattery = 0;
}
