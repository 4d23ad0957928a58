using System;
using System.Collections.Generic;

namespace wp8skinswitcher.Model
{
    /// <summary>
    /// Interface to list and select a current emulator phone skin file.
    /// </summary>
    public interface IPhoneSkinService
    {
        /// <summary>
        /// Retrieve all current phone skins on a system.
        /// </summary>
        /// <param name="callback"></param>
        void GetPhoneSkins(Action<IEnumerable<PhoneSkin>, Exception> callback);

        /// <summary>
        /// Set the current skin on the emulator.
        /// </summary>
        /// <param name="skin"></param>
        /// <returns></returns>
        bool SetEmulatorPhoneSkin(PhoneSkin skin);
    }
}
