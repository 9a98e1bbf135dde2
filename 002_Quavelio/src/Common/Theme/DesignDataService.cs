/*
 * Supplies a fixed theme list for design time: the constructor adds one entry, and GetAllThemes
 * passes that same collection to the callback.
 */
using System;
using System.Collections.ObjectModel;

namespace Quavelio.Common.Theme
{
    public class DesignDataService : IThemesDataService
    {

        ObservableCollection<Theme> themes = new ObservableCollection<Theme>();

        public DesignDataService()
        {
            themes.Add(new Theme
            {
                Name = "Default",
                Path = "Common/Theme/DefaultTheme.xaml"
            });
        }

        public void GetAllThemes(Action<ObservableCollection<Theme>, Exception> callback)
        {
            // The callback runs synchronously, before GetAllThemes returns, and always receives a
            // null exception.
            callback(themes, null);
        }

        public void SetTheme(Theme theme)
        {
        }
    }
}
