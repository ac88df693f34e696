/*
 * Pairs two corrective-factor entries as a left and a right item, keeping whatever references the
 * constructor receives.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.CorrectiveFactors.Models
{
    class DualCorrectiveFactorDto
    {
        public DualCorrectiveFactorDto(NewCorrectiveFactorDto leftItem, NewCorrectiveFactorDto rightItem)
        {
            LeftItem = leftItem;
            RightItem = rightItem;
        }

        public NewCorrectiveFactorDto LeftItem { get; set; }
        public NewCorrectiveFactorDto RightItem { get; set; }
    }
}
