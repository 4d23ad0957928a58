/*
 * Describes one emulator skin: its display titles, an asset Id, the emulator resolution it targets
 * and two integer coordinates. It derives from Id and Type the names of its three skin images.
 */
using System;

namespace wp8skinswitcher.Model
{
    /// <summary>
    /// The numeric values matter because the skin catalogue is sorted by this type, so WVGA skins
    /// come first, then WXGA, then 720p.
    /// </summary>
    public enum EmulatorType
    {
        wvga = 0,
        wxga = 1,
        s720p = 2
    }

    public class PhoneSkin
    {
        public PhoneSkin(string title)
        {
            this.Title = title;
        }

        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string Id { get; set; }
        public int X { get; set; }
        public int Y { get; set; }

        /// <summary>
        /// Theme or skin creator's name.
        /// </summary>
        public string CreatorName { get; set; }

        /// <summary>
        /// Link to skin creator's blog or other information.
        /// </summary>
        public string CreatorLink { get; set; }

        public EmulatorType Type { get; set; }

        /// <summary>
        /// Get skin graphic URL
        /// </summary>
        public string SkinUpUrl
        {
            get
            {
                // Every image URL is built as /Assets/ + Id + kind + resolution. For example, Id
                // WM8 with Type s720p yields /Assets/WM8_Skin_Up_720x1280.png.
                return "/Assets/" + this.Id + "_Skin_Up_" + GetResolutionString() + ".png";
            }
        }

        /// <summary>
        /// Get button push graphic URL
        /// </summary>
        public string SkinDownUrl
        {
            get
            {
                return "/Assets/" + this.Id + "_Skin_Down_" + GetResolutionString() + ".png";
            }
        }

        /// <summary>
        /// Get screen mask URL
        /// </summary>
        public string SkinMaskUrl
        {
            get
            {
                return "/Assets/" + this.Id + "_Skin_Mask_" + GetResolutionString() + ".png";
            }
        }

        /// <summary>
        /// Maps the type to the width-by-height suffix used in every image name, both here and in
        /// the saved XML. Any value outside the three listed falls back to 480x800.
        /// </summary>
        public string GetResolutionString()
        {
            switch (this.Type)
            {
                case EmulatorType.wvga:
                    return "480x800";
                case EmulatorType.wxga:
                    return "768x1280";
                case EmulatorType.s720p:
                    return "720x1280";
                default:
                    return "480x800";
            }
        }
    }
}
