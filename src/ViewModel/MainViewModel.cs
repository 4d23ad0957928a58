using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GalaSoft.MvvmLight;
using wp8skinswitcher.Model;

namespace wp8skinswitcher.ViewModel
{
    /// <summary>
    /// The UI logic for the Main page.
    /// </summary>
    public class MainViewModel : ViewModelBase, INotifyPropertyChanging
    {
        /// <summary>
        /// Occurs before a property value changes.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raises the PropertyChanging event for the given property name.
        /// </summary>
        protected void RaisePropertyChanging(string propertyName)
        {
            var handler = PropertyChanging;
            if (handler != null)
            {
                handler(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The <see cref="WvgaPhones" /> property's name.
        /// </summary>
        public const string WvgaPhonesPropertyName = "WvgaPhones";
        /// <summary>
        /// The <see cref="WxgaPhones" /> property's name.
        /// </summary>
        public const string WxgaPhonesPropertyName = "WxgaPhones";
        /// <summary>
        /// The <see cref="S720pPhones" /> property's name.
        /// </summary>
        public const string S720pPhonesPropertyName = "S720pPhones";
        /// <summary>
        /// The <see cref="StatusTextWvga" /> property's name.
        /// </summary>
        public const string StatusTextWvgaPropertyName = "StatusTextWvga";
        /// <summary>
        /// The <see cref="StatusTextWxga" /> property's name.
        /// </summary>
        public const string StatusTextWxgaPropertyName = "StatusTextWxga";
        /// <summary>
        /// The <see cref="StatusText720p" /> property's name.
        /// </summary>
        public const string StatusText720pPropertyName = "StatusText720p";
        /// <summary>
        /// The <see cref="SelectedWvga" /> property's name.
        /// </summary>
        public const string SelectedWvgaPropertyName = "SelectedWvga";
        /// <summary>
        /// The <see cref="Selected720" /> property's name.
        /// </summary>
        public const string Selected720PropertyName = "Selected720";
        /// <summary>
        /// The <see cref="SelectedWxga" /> property's name.
        /// </summary>
        public const string SelectedWxgaPropertyName = "SelectedWxga";

        private readonly IPhoneSkinService _phoneService;
        /// <summary>
        /// Lists start empty rather than null, so bindings made before loading see no items.
        /// </summary>
        private List<PhoneSkin> _wvgaPhones = new List<PhoneSkin>();

        /// <summary>
        /// Sets and gets the WvgaPhones property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public List<PhoneSkin> WvgaPhones
        {
            get
            {
                return _wvgaPhones;
            }

            set
            {
                // Reference comparison: assigning a different list with the same skins still
                // raises change notifications.
                if (_wvgaPhones == value)
                {
                    return;
                }

                RaisePropertyChanging(WvgaPhonesPropertyName);
                _wvgaPhones = value;
                RaisePropertyChanged(WvgaPhonesPropertyName);
            }
        }
        private List<PhoneSkin> _wxgaPhones = new List<PhoneSkin>();

        /// <summary>
        /// Sets and gets the WxgaPhones property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public List<PhoneSkin> WxgaPhones
        {
            get
            {
                return _wxgaPhones;
            }

            set
            {
                if (_wxgaPhones == value)
                {
                    return;
                }

                RaisePropertyChanging(WxgaPhonesPropertyName);
                _wxgaPhones = value;
                RaisePropertyChanged(WxgaPhonesPropertyName);
            }
        }
        private List<PhoneSkin> _720pPhones = new List<PhoneSkin>();

        /// <summary>
        /// Sets and gets the S720pPhones property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public List<PhoneSkin> S720pPhones
        {
            get
            {
                return _720pPhones;
            }

            set
            {
                if (_720pPhones == value)
                {
                    return;
                }

                RaisePropertyChanging(S720pPhonesPropertyName);
                _720pPhones = value;
                RaisePropertyChanged(S720pPhonesPropertyName);
            }
        }
        private string _statusTextWvga = "";

        /// <summary>
        /// Sets and gets the StatusTextWvga property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string StatusTextWvga
        {
            get
            {
                return _statusTextWvga;
            }

            set
            {
                if (_statusTextWvga == value)
                {
                    return;
                }

                RaisePropertyChanging(StatusTextWvgaPropertyName);
                _statusTextWvga = value;
                RaisePropertyChanged(StatusTextWvgaPropertyName);
            }
        }
        private string _statusTextWxga = "";

        /// <summary>
        /// Sets and gets the StatusTextWxga property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string StatusTextWxga
        {
            get
            {
                return _statusTextWxga;
            }

            set
            {
                if (_statusTextWxga == value)
                {
                    return;
                }

                RaisePropertyChanging(StatusTextWxgaPropertyName);
                _statusTextWxga = value;
                RaisePropertyChanged(StatusTextWxgaPropertyName);
            }
        }
        private string _statusText720p = "";

        /// <summary>
        /// Sets and gets the StatusText720p property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string StatusText720p
        {
            get
            {
                return _statusText720p;
            }

            set
            {
                if (_statusText720p == value)
                {
                    return;
                }

                RaisePropertyChanging(StatusText720pPropertyName);
                _statusText720p = value;
                RaisePropertyChanged(StatusText720pPropertyName);
            }
        }
        /// <summary>
        /// Initializes a new instance of the MainViewModel class.
        /// </summary>
        public MainViewModel(IPhoneSkinService phoneService)
        {
            _phoneService = phoneService;

            // With PhoneSkinService the callback runs synchronously, so all three lists are filled
            // before the constructor returns. On error the lists stay empty and each status text
            // shows the error.
            _phoneService.GetPhoneSkins((phoneSkins, error) =>
            {
                if (error != null)
                {
                    StatusTextWvga = StatusTextWxga = StatusText720p = "Error loading skins: " + error.Message;
                    return;
                }

                // Each filter keeps the service's ordering; the sequence is enumerated, and
                // sorted, once per list.
                WvgaPhones = phoneSkins.Where(s => s.Type == EmulatorType.wvga).ToList();
                WxgaPhones = phoneSkins.Where(s => s.Type == EmulatorType.wxga).ToList();
                S720pPhones = phoneSkins.Where(s => s.Type == EmulatorType.s720p).ToList();
            });
        }

        private PhoneSkin _selectedWvga;

        /// <summary>
        /// Sets and gets the SelectedWvga property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public PhoneSkin SelectedWvga
        {
            get
            {
                return _selectedWvga;
            }

            // Setting this rewrites the emulator's settings file right away, so it is an action,
            // not just a UI selection.
            set
            {
                // Picking the already selected skin again does not rewrite the file; another skin
                // must be chosen first. A cleared (null) selection has no skin to write and is
                // ignored, so the last skin written stays selected.
                if (_selectedWvga == value || value == null)
                {
                    return;
                }

                //update user
                StatusTextWvga = "Setting Emulator skin to " + value.Title + " " + value.SubTitle;

                //make the emulator xml update
                bool result = _phoneService.SetEmulatorPhoneSkin(value);

                // The service call blocks the caller; when the setter runs from a binding on the
                // UI thread, the first message is replaced before the window can redraw, so
                // usually only the final text is seen.
                if (result)
                {
                    StatusTextWvga = "Setting Emulator skin to " + value.Title + " " + value.SubTitle + "- Done!";
                }
                else
                {
                    StatusTextWvga = "Error Setting Emulator skin to " + value.Title + " " + value.SubTitle;
                }


                // The stored selection changes only after the write attempt, so an exception from
                // the service leaves the previous selection and the "Setting" text in place.
                RaisePropertyChanging(SelectedWvgaPropertyName);
                _selectedWvga = value;
                RaisePropertyChanged(SelectedWvgaPropertyName);
            }
        }

        private PhoneSkin _selected720;

        /// <summary>
        /// Sets and gets the Selected720 property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public PhoneSkin Selected720
        {
            get
            {
                return _selected720;
            }

            set
            {
                // Same flow as SelectedWvga, reporting through StatusText720p; choosing here does
                // not clear the selections in the other lists, and each write only touches this
                // resolution's file.
                if (_selected720 == value || value == null)
                {
                    return;
                }

                //update user
                StatusText720p = "Setting Emulator skin to " + value.Title + " " + value.SubTitle;

                //make the emulator xml update
                bool result = _phoneService.SetEmulatorPhoneSkin(value);

                if (result)
                {
                    StatusText720p = "Setting Emulator skin to " + value.Title + " " + value.SubTitle + "- Done!";
                }
                else
                {
                    StatusText720p = "Error Setting Emulator skin to " + value.Title + " " + value.SubTitle;
                }

                RaisePropertyChanging(Selected720PropertyName);
                _selected720 = value;
                RaisePropertyChanged(Selected720PropertyName);
            }
        }

        private PhoneSkin _selectedWxga;

        /// <summary>
        /// Sets and gets the SelectedWxga property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public PhoneSkin SelectedWxga
        {
            get
            {
                return _selectedWxga;
            }

            set
            {
                // Same flow as SelectedWvga, reporting through StatusTextWxga and rewriting only
                // the 768x1280 settings file.
                if (_selectedWxga == value || value == null)
                {
                    return;
                }

                //update user
                StatusTextWxga = "Setting Emulator skin to " + value.Title + " " + value.SubTitle;

                //make the emulator xml update
                bool result = _phoneService.SetEmulatorPhoneSkin(value);

                if (result)
                {
                    StatusTextWxga = "Setting Emulator skin to " + value.Title + " " + value.SubTitle + "- Done!";
                }
                else
                {
                    StatusTextWxga = "Error Setting Emulator skin to " + value.Title + " " + value.SubTitle;
                }


                RaisePropertyChanging(SelectedWxgaPropertyName);
                _selectedWxga = value;
                RaisePropertyChanged(SelectedWxgaPropertyName);
            }
        }
    }
}
