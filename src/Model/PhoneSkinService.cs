/*
 * Supplies a fixed catalogue of emulator skins and writes a chosen skin into the emulator's skin
 * XML file. GetPhoneSkins builds the catalogue in memory on each call and hands it to the callback
 * before returning, so callers get results synchronously. SetEmulatorPhoneSkin picks one of three
 * XML files under the Program Files folder by the skin's type. It points that file's Display
 * element at the skin's images and position, replaces its Button elements with a fixed set of
 * three, and saves the file in place. The two methods share no state, and the PhoneSkin objects
 * produced by the first are what the second consumes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;

namespace wp8skinswitcher.Model
{
    public class PhoneSkinService : IPhoneSkinService
    {
        /// <summary>
        /// A new list is built on every call, so each result holds fresh PhoneSkin objects and
        /// edits to one result do not reach the next. The callback is invoked once, with a null
        /// error, since nothing here catches or reports exceptions.
        /// </summary>
        public void GetPhoneSkins(Action<IEnumerable<PhoneSkin>, Exception> callback)
        {
            // Each resolution group has a Default entry with Id WM8. These entries differ only in
            // Type and position, and the resolution suffix keeps their image names apart, e.g.
            // WM8_Skin_Up_480x800.png versus WM8_Skin_Up_720x1280.png.
            List<PhoneSkin> phoneSkins = new List<PhoneSkin>();

            /////////////////
            //WVGA phones////
            /////////////////

            phoneSkins.Add(new PhoneSkin("Default") { Id = "WM8", X = 37, Y = 73, Type = EmulatorType.wvga });

            // Entries sharing a Title differ by Id and SubTitle. The Id becomes the prefix of
            // every image name built for the skin, and X and Y are later written to DisplayPosX
            // and DisplayPosY.
            phoneSkins.Add(new PhoneSkin("Nokia Lumia 820")
            {
                Id = "Nokia_Lumia_820_Red",
                CreatorLink = "http://www.skinmaker.example",
                CreatorName = "Alex Sample",
                X = 79,
                Y = 136,
                SubTitle = "Red",
                Type = EmulatorType.wvga
            });

            phoneSkins.Add(new PhoneSkin("Nokia Lumia 820")
            {
                Id = "Nokia_Lumia_820_Yellow",
                CreatorLink = "http://www.skinmaker.example",
                CreatorName = "Alex Sample",
                X = 77,
                Y = 131,
                SubTitle = "Yellow",
                Type = EmulatorType.wvga
            });

            phoneSkins.Add(new PhoneSkin("Nokia Lumia 820")
            {
                Id = "Nokia_Lumia_820_Black",
                CreatorLink = "http://www.skinmaker.example",
                CreatorName = "Alex Sample",
                X=70,
                Y=106,
                SubTitle = "Black",
                Type = EmulatorType.wvga
            });

            phoneSkins.Add(new PhoneSkin("Nokia Lumia 820")
            {
                Id = "Nokia_Lumia_820_Cyan",
                CreatorLink = "http://www.skinmaker.example",
                CreatorName = "Alex Sample",
                X=68,
                Y=105,
                SubTitle = "Cyan",
                Type = EmulatorType.wvga
            });

            phoneSkins.Add(new PhoneSkin("Nokia Lumia 820")
            {
                Id = "Nokia_Lumia_820_White",
                CreatorLink = "http://www.skinmaker.example",
                CreatorName = "Alex Sample",
                X=69,
                Y=107,
                SubTitle = "White",
                Type = EmulatorType.wvga
            });

            phoneSkins.Add(new PhoneSkin("HTC 8s")
            {
                Id = "HTC_8S_Blue",
                CreatorLink = "http://www.skinmaker.example",
                CreatorName = "Alex Sample",
                X=72,
                Y=152,
                SubTitle = "Blue",
                Type = EmulatorType.wvga
            });

            phoneSkins.Add(new PhoneSkin("HTC 8s")
            {
                Id = "HTC_8S_Orange",
                CreatorLink = "http://www.skinmaker.example",
                CreatorName = "Alex Sample",
                X=76,
                Y=147,
                SubTitle = "Orange",
                Type = EmulatorType.wvga
            });

            /////////////////
            // 720p Phones//
            ///////////////

            phoneSkins.Add(new PhoneSkin("Default") { Id = "WM8", X = 62, Y = 120, Type = EmulatorType.s720p });

            // This entry has no color variant, so its SubTitle is empty rather than a color name.
            phoneSkins.Add(new PhoneSkin("Samsung Ativ S")
            {
                Id = "Samsung_ATIV_S",
                CreatorLink = "http://www.skinmaker.example",
                CreatorName = "Alex Sample",
                X = 71,
                Y = 176,
                SubTitle = "",
                Type = EmulatorType.s720p
            });

            phoneSkins.Add(new PhoneSkin("HTC 8X")
            {
                Id = "HTC_8X_Black",
                CreatorLink = "http://www.skinmaker.example",
                CreatorName = "Alex Sample",
                X=93,
                Y=226,
                SubTitle = "Black",
                Type = EmulatorType.s720p
            });

            phoneSkins.Add(new PhoneSkin("HTC 8X")
            {
                Id = "HTC_8X_Blue",
                CreatorLink = "http://www.skinmaker.example",
                CreatorName = "Alex Sample",
                X=93,
                Y=242,
                SubTitle = "Blue",
                Type = EmulatorType.s720p
            });

            phoneSkins.Add(new PhoneSkin("HTC 8X")
            {
                Id = "HTC_8X_Neon",
                CreatorLink = "http://www.skinmaker.example",
                CreatorName = "Alex Sample",
                X = 91,
                Y = 228,
                SubTitle = "Neon",
                Type = EmulatorType.s720p
            });

            phoneSkins.Add(new PhoneSkin("HTC 8X")
            {
                Id = "HTC_8X_Red",
                CreatorLink = "http://www.skinmaker.example",
                CreatorName = "Alex Sample",
                X=94,
                Y=231,
                SubTitle = "Red",
                Type = EmulatorType.s720p
            });

            /////////////////
            // WXGA Phones//
            ///////////////
            
            phoneSkins.Add(new PhoneSkin("Default") { Id = "WM8", X = 62, Y = 120, Type = EmulatorType.wxga });

            // WXGA entries are added last but sort before the 720p ones, because sorting follows
            // the EmulatorType values, where wxga is 1 and s720p is 2.
            phoneSkins.Add(new PhoneSkin("Nokia Lumia 920")
            {
                Id = "Nokia_Lumia_920_Yellow",
                CreatorLink = "http://www.skinmaker.example",
                CreatorName = "Alex Sample",
                X=150,
                Y=219,
                SubTitle = "Yellow",
                Type = EmulatorType.wxga
            });

            phoneSkins.Add(new PhoneSkin("Nokia Lumia 920")
            {
                Id = "Nokia_Lumia_920_Red",
                CreatorLink = "http://www.skinmaker.example",
                CreatorName = "Alex Sample",
                X=147,
                Y=210,
                SubTitle = "Red",
                Type = EmulatorType.wxga
            });

            phoneSkins.Add(new PhoneSkin("Nokia Lumia 920")
            {
                Id = "Nokia_Lumia_920_Black",
                CreatorLink = "http://www.skinmaker.example",
                CreatorName = "Alex Sample",
                X=151,
                Y=211,
                SubTitle = "Black",
                Type = EmulatorType.wxga
            });

            phoneSkins.Add(new PhoneSkin("Nokia Lumia 920")
            {
                Id = "Nokia_Lumia_920_Grey",
                CreatorLink = "http://www.skinmaker.example",
                CreatorName = "Alex Sample",
                X=154,
                Y=210,
                SubTitle = "Grey",
                Type = EmulatorType.wxga
            });

            phoneSkins.Add(new PhoneSkin("Nokia Lumia 920")
            {
                Id = "Nokia_Lumia_920_White",
                CreatorLink = "http://www.skinmaker.example",
                CreatorName = "Alex Sample",
                X=153,
                Y=225,
                SubTitle = "White",
                Type = EmulatorType.wxga
            });

            // Sorts by Type, then Title, then SubTitle using default string comparison. Within
            // WVGA the Default entry comes first, then the title with Blue and Orange variants,
            // then the title with Black, Cyan, Red, White and Yellow. The sequence is lazy and is
            // evaluated when the callback enumerates it.
            callback(phoneSkins.OrderBy(s => s.Type).ThenBy(s => s.Title).ThenBy(s => s.SubTitle), null);
        }

        /// <summary>
        /// Rewrites the skin XML file for the skin's resolution in place. It returns true whenever
        /// it returns at all, because errors from loading, node lookup or saving propagate as
        /// exceptions rather than a false result.
        /// </summary>
        public bool SetEmulatorPhoneSkin(PhoneSkin skin)
        {
            //update Skin xml file settings
            XmlDocument doc = new XmlDocument();
            // With no resolver, the XmlDocument does not fetch external DTDs or entities that the
            // file might reference while loading.
            doc.XmlResolver = null;

            string x86Folders = "";
            // A 64-bit process (8-byte pointers) and a 32-bit process on 64-bit Windows, where
            // PROCESSOR_ARCHITEW6432 is set, both use ProgramFiles(x86). Only 32-bit Windows uses
            // ProgramFiles.
            if (8 == IntPtr.Size || (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))))
            {
                x86Folders = System.Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }
            else
            {
                x86Folders = System.Environment.GetEnvironmentVariable("ProgramFiles");
            }

            //Load correct XML version for updating.
            switch (skin.Type)
            {
                // Each type has its own file named with the same suffix as GetResolutionString.
                // The save switch below repeats this mapping, so the two must change together.
                case EmulatorType.wvga:
                    doc.Load(x86Folders + @"\Microsoft XDE\8.0\WM8_Skin_480x800.xml");
                    break;
                case EmulatorType.wxga:
                    doc.Load(x86Folders + @"\Microsoft XDE\8.0\WM8_Skin_768x1280.xml");
                    break;
                case EmulatorType.s720p:
                    doc.Load(x86Folders + @"\Microsoft XDE\8.0\WM8_Skin_720x1280.xml");
                    break;
            }

            //Update DISPLAY element attributes
            XmlNode displayNode = doc.DocumentElement.SelectSingleNode("Display");
            // Only existing attribute values are overwritten, so the root's Display child must
            // already carry all five of these attributes. Image names omit the /Assets/ prefix
            // used by PhoneSkin, e.g. WM8 on 720p gets NormalImage WM8_Skin_Up_720x1280.png.
            displayNode.Attributes["DownImage"].Value = skin.Id + "_Skin_Down_" + skin.GetResolutionString() + ".png";
            displayNode.Attributes["NormalImage"].Value = skin.Id + "_Skin_Up_" + skin.GetResolutionString() + ".png";
            displayNode.Attributes["MappingImage"].Value = skin.Id + "_Skin_Mask_" + skin.GetResolutionString() + ".png";

            // The coordinates are written as plain decimal text, e.g. an X of 93 becomes "93".
            displayNode.Attributes["DisplayPosX"].Value = skin.X.ToString();
            displayNode.Attributes["DisplayPosY"].Value = skin.Y.ToString();

            //Update BUTTONS.  Clear the object tree of all existing child key nodes, then hard-code ones we want to use for this.
            XmlNode buttonsNode = doc.DocumentElement.SelectSingleNode("//Buttons");
            // Unlike Display, Buttons is found by a descendant search, so the first Buttons
            // element anywhere in the file is used. Only its direct Button children are removed.
            XmlNodeList buttonList = buttonsNode.SelectNodes("Button");

            // Counting down from the last index keeps the indices still to be visited valid even
            // if the list shifts as nodes are removed.
            for (int i = buttonList.Count - 1; i >= 0; i--)
            {
                // Remove the child node
                buttonsNode.RemoveChild(buttonList[i]);
            }

            // Every skin gets the same three Button elements, appended in this order after the old
            // ones are cleared. Their MappingColor, OnClick and ToolTip values are fixed strings
            // written as given.
            XmlElement buttonBack = doc.CreateElement("Button");

            //ADD new attributes
            buttonBack.SetAttribute("MappingColor", "0xF7941D");
            buttonBack.SetAttribute("OnClick", "0x1B");
            buttonBack.SetAttribute("ToolTip", "Back");

            //append to Buttons node as child
            buttonsNode.AppendChild(buttonBack);

            XmlElement buttonStart = doc.CreateElement("Button");

            //ADD new attributes
            buttonStart.SetAttribute("MappingColor", "0x66CC66");
            buttonStart.SetAttribute("OnClick", "0x71");
            buttonStart.SetAttribute("ToolTip", "Start");

            //append to Buttons node as child
            buttonsNode.AppendChild(buttonStart);

            XmlElement buttonSearch = doc.CreateElement("Button");

            //ADD new attributes
            buttonSearch.SetAttribute("MappingColor", "0xA0410D");
            buttonSearch.SetAttribute("OnClick", "0x72");
            buttonSearch.SetAttribute("ToolTip", "Search");

            //append to Buttons node as child
            buttonsNode.AppendChild(buttonSearch);

            //Save back as required
            switch (skin.Type)
            {
                // Saving to the path that was loaded overwrites the emulator's file in place,
                // which requires write access to that Program Files folder.
                case EmulatorType.wvga:
                    doc.Save(x86Folders + @"\Microsoft XDE\8.0\WM8_Skin_480x800.xml");
                    break;
                case EmulatorType.wxga:
                    doc.Save(x86Folders + @"\Microsoft XDE\8.0\WM8_Skin_768x1280.xml");
                    break;
                case EmulatorType.s720p:
                    doc.Save(x86Folders + @"\Microsoft XDE\8.0\WM8_Skin_720x1280.xml");
                    break;
            }


            return true;
        }
    }
}
