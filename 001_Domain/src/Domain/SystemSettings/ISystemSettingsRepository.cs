namespace MelriVik.Mobile.POS.Core.Domain.SystemSettings
{
    /// <summary>
    /// Marks the repository of the system settings.
    /// </summary>
    public interface ISystemSettingsRepository
    {
    }
}
