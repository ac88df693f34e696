/*
 * Holds the string names of the application's UI regions as constants, so every place that fills
 * or looks up a region uses the same name.
 */
namespace Telecom.Flowmeter.Common
{
    public static class RegionNames
    {
        public const string MainContentMiddleRegion = "MainContentMiddleRegion";

        public const string MainContentRightRegion = "MainContentRightRegion";

        public const string MainContentHeaderRegion = "MainContentHeaderRegion";

        public const string MainContentPlayerRegion = "MainContentPlayerRegion";

        public const string StatusBarLeftRegion = "StatusBarLeftRegion";

        public const string StatusBarCenterRegion = "StatusBarCenterRegion";

        public const string StatusBarRightRegion = "StatusBarRightRegion";

        public const string DashBoardOperationModeRegion = "DashBoardOperationModeRegion";

        public const string DashBoardRegion = "DashBoardRegion";

        public const string OperationPanelNavigateRegion = "OperationPanelNavigateRegion";

        public const string DeviceIndicationRegion = "DeviceIndicationRegion";

        public const string RegistersGroupRegion = "RegistersGroupRegion";

        public const string ServiceGroupRegion = "ServiceGroupRegion";

        public const string ArchiveGroupRegion = "ArchiveGroupRegion";

        public const string LogGroupRegion = "LogGroupRegion";

        /// <summary>
        /// Unlike the others, this value has a dot where the identifier has an underscore, so the
        /// string cannot be derived from the constant's name.
        /// </summary>
        public const string DeviceSettings_TabRegion = "DeviceSettings.TabRegion";
    }
}
