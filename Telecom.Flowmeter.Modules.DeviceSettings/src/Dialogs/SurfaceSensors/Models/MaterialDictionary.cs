/*
 * Holds fixed preset numbers keyed by display name for the surface sensor wizard: pipe materials
 * and ultrasonic sensor models. The view model offers the keys as choices and copies the matching
 * value into a register row, so a key must match exactly, including any trailing space.
 */
using System.Collections.Generic;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.SurfaceSensors.Models
{
    public static class MaterialDictionary
    {
        /// <summary>
        /// Holds one number per material. Choosing a material on step 1 copies it into the
        /// transverse wave speed row; for example, "Сталь мягкая" gives 3235.
        /// </summary>
        public static Dictionary<string, int> Materials = new Dictionary<string, int>()
        {
            { "Сталь закаленная",3150},
            { "Сталь углеродистая",3230},
            { "302 Нерж. сталь ",3120},
            { "304 Нерж. сталь ",3141},
            { "Сталь мягкая",3235},
            { "Титан",3125},
            { "Полиэтилен (НП)",1950},
            {"Полипропилен",1800},
            {"ПВХ",1060}
        };
        
        
        
        public static Dictionary<string, int> MaterialsCodes = new Dictionary<string, int>()
        {
            { "Сталь закаленная",1},
            { "Сталь углеродистая",1},
            { "302 Нерж. сталь ",2},
            { "304 Нерж. сталь ",2},
            { "Сталь мягкая",1},
            { "Титан",3},
            { "Полиэтилен (НП)",4},
            {"Полипропилен",4},
            {"ПВХ",4}
        };

        /// <summary>
        /// ConstantOfSensor, USTransitTime and Frequency use the same model keys, because choosing
        /// a model looks it up in all three. A key that is missing from any one of them throws when
        /// it is chosen.
        /// </summary>
        public static Dictionary<string, int> ConstantOfSensor = new Dictionary<string, int>()
        {
            { "КТМ-900, 500КГц",3602},
            { "КТМ-900, 1MГц",3800}
        };

        public static Dictionary<string, int> USTransitTime = new Dictionary<string, int>()
        {
            { "КТМ-900, 500КГц",28},
            { "КТМ-900, 1MГц",28}
        };
        
        public static Dictionary<string, int> Frequency = new Dictionary<string, int>()
        {
            { "КТМ-900, 500КГц",500},
            { "КТМ-900, 1MГц",1000}
        };
    }
}
