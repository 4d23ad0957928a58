/*
 * Tests that copy the emulator's skin settings XML files into a new temp folder, point
 * ProgramFiles(x86) at it, then drive MainViewModel either through ViewModelLocator or built
 * directly around a PhoneSkinService. Each test then reads the XML back to check which files were
 * rewritten and with what values. FreshProgramFiles must run before any skin is selected so that
 * the writes land in that test's own folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using wp8skinswitcher.Model;
using wp8skinswitcher.ViewModel;
using Xunit;

// SimpleIoc.Default and the environment are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace wp8skinswitcher.Tests
{
    public class SkinSwitcherTests
    {
        /// <summary>
        /// The three resolutions that appear in the settings file names; used to confirm that the
        /// files for the other resolutions are left alone.
        /// </summary>
        private static readonly string[] Resolutions = { "480x800", "768x1280", "720x1280" };

        /// <summary>
        /// Copies the emulator stand-in into a fresh folder and points the service at it.
        /// </summary>
        private static string FreshProgramFiles(bool withSettingsFiles = true)
        {
            // The "N" format gives a GUID with no hyphens, so each call gets its own root and no
            // test sees another's writes.
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string folder = Path.Combine(root, "Microsoft XDE", "8.0");
            Directory.CreateDirectory(folder);
            // With false, the 8.0 folder exists but is empty, which drives the missing-file path.
            if (withSettingsFiles)
            {
                foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "Microsoft XDE", "8.0")))
                {
                    File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
                }
            }
            // Changes the variable for this whole process, so the most recent call decides where
            // later writes go.
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", root);
            return folder;
        }

        private static string SettingsFile(string folder, string resolution)
        {
            // For example, "720x1280" gives WM8_Skin_720x1280.xml.
            return Path.Combine(folder, "WM8_Skin_" + resolution + ".xml");
        }

        [Fact]
        public void LocatorMainListsEachResolutionDefaultFirstThenByTitleAndSubTitle()
        {
            // Builds no temp folder, because listing the skins reads no settings file.
            MainViewModel main = new ViewModelLocator().Main;

            var lists = new[] { main.WvgaPhones, main.WxgaPhones, main.S720pPhones };
            // Each count includes the Default entry.
            Assert.Equal(new[] { 8, 6, 6 }, lists.Select(l => l.Count));
            Assert.All(main.WvgaPhones, s => Assert.Equal(EmulatorType.wvga, s.Type));
            Assert.All(main.WxgaPhones, s => Assert.Equal(EmulatorType.wxga, s.Type));
            Assert.All(main.S720pPhones, s => Assert.Equal(EmulatorType.s720p, s.Type));
            foreach (List<PhoneSkin> list in lists)
            {
                Assert.Equal("Default", list[0].Title);
                // Everything after Default must already be sorted by Title and then SubTitle;
                // OrderBy is stable, so any other order fails the comparison.
                Assert.Equal(list.Skip(1).OrderBy(s => s.Title).ThenBy(s => s.SubTitle), list.Skip(1));
            }
        }

        [Theory]
        [InlineData("WvgaPhones", "SelectedWvga", "StatusTextWvga", "HTC_8S_Orange", "480x800", "76", "147")]
        [InlineData("WxgaPhones", "SelectedWxga", "StatusTextWxga", "Nokia_Lumia_920_Grey", "768x1280", "154", "210")]
        [InlineData("S720pPhones", "Selected720", "StatusText720p", "HTC_8X_Neon", "720x1280", "91", "228")]
        public void ChoosingASkinRewritesOnlyThatResolutionsFile(string listName, string selectedName, string statusName, string id, string resolution, string x, string y)
        {
            string folder = FreshProgramFiles();
            // Snapshot of every file, taken before the selection, to compare against afterwards.
            var before = Resolutions.ToDictionary(r => r, r => File.ReadAllText(SettingsFile(folder, r)));
            MainViewModel main = new ViewModelLocator().Main;
            // Reflection lets one theory exercise all three list, selection and status properties
            // by name.
            var list = (List<PhoneSkin>)typeof(MainViewModel).GetProperty(listName).GetValue(main);
            PhoneSkin skin = list.Single(s => s.Id == id);

            typeof(MainViewModel).GetProperty(selectedName).SetValue(main, skin);

            XmlDocument doc = new XmlDocument();
            doc.Load(SettingsFile(folder, resolution));
            XmlElement display = (XmlElement)doc.DocumentElement.SelectSingleNode("Display");
            // For example, HTC_8S_Orange with 480x800 expects HTC_8S_Orange_Skin_Up_480x800.png.
            Assert.Equal(id + "_Skin_Up_" + resolution + ".png", display.GetAttribute("NormalImage"));
            Assert.Equal(id + "_Skin_Down_" + resolution + ".png", display.GetAttribute("DownImage"));
            Assert.Equal(id + "_Skin_Mask_" + resolution + ".png", display.GetAttribute("MappingImage"));
            Assert.Equal(x, display.GetAttribute("DisplayPosX"));
            Assert.Equal(y, display.GetAttribute("DisplayPosY"));
            var buttons = doc.DocumentElement.SelectNodes("Buttons/Button").Cast<XmlElement>();
            // The three buttons must appear in this order.
            Assert.Equal(new[] { "Back", "Start", "Search" }, buttons.Select(b => b.GetAttribute("ToolTip")));
            Assert.EndsWith("- Done!", (string)typeof(MainViewModel).GetProperty(statusName).GetValue(main));
            Assert.Same(skin, typeof(MainViewModel).GetProperty(selectedName).GetValue(main));
            // Assigning null leaves the earlier skin selected.
            typeof(MainViewModel).GetProperty(selectedName).SetValue(main, null);
            Assert.Same(skin, typeof(MainViewModel).GetProperty(selectedName).GetValue(main));
            foreach (string other in Resolutions.Where(r => r != resolution))
            {
                Assert.Equal(before[other], File.ReadAllText(SettingsFile(folder, other)));
            }
        }

        [Fact]
        public void MissingSettingsFileThrowsAndKeepsTheSelection()
        {
            FreshProgramFiles(withSettingsFiles: false);
            MainViewModel main = new MainViewModel(new PhoneSkinService());
            PhoneSkin skin = main.WvgaPhones[1];

            // ThrowsAny accepts any IOException subtype, such as FileNotFoundException.
            Assert.ThrowsAny<IOException>(() => main.SelectedWvga = skin);

            // The failed write leaves the selection at its earlier null value, and the status
            // keeps only the opening message without the "- Done!" ending.
            Assert.Null(main.SelectedWvga);
            Assert.Equal("Setting Emulator skin to " + skin.Title + " " + skin.SubTitle, main.StatusTextWvga);
        }

        [Fact]
        public void ChoosingTheSelectedSkinAgainWritesNothing()
        {
            string folder = FreshProgramFiles();
            MainViewModel main = new MainViewModel(new PhoneSkinService());
            PhoneSkin skin = main.S720pPhones[1];
            main.Selected720 = skin;
            // With the file gone, any second write would either recreate it or throw.
            File.Delete(SettingsFile(folder, "720x1280"));

            main.Selected720 = skin;

            Assert.False(File.Exists(SettingsFile(folder, "720x1280")));
        }

        [Fact]
        public void PhoneSkinUrlsNameTheFilesTheServiceWrites()
        {
            string folder = FreshProgramFiles();
            PhoneSkin skin = new MainViewModel(new PhoneSkinService()).WxgaPhones[2];

            new PhoneSkinService().SetEmulatorPhoneSkin(skin);

            XmlDocument doc = new XmlDocument();
            doc.Load(SettingsFile(folder, "768x1280"));
            XmlElement display = (XmlElement)doc.DocumentElement.SelectSingleNode("Display");
            // Each URL is "/Assets/" followed by the file name written into the XML.
            Assert.Equal(skin.SkinUpUrl, "/Assets/" + display.GetAttribute("NormalImage"));
            Assert.Equal(skin.SkinDownUrl, "/Assets/" + display.GetAttribute("DownImage"));
            Assert.Equal(skin.SkinMaskUrl, "/Assets/" + display.GetAttribute("MappingImage"));
            // An enum value with no named member still yields 480x800.
            Assert.Equal("480x800", new PhoneSkin("Other") { Type = (EmulatorType)7 }.GetResolutionString());
        }
    }
}
