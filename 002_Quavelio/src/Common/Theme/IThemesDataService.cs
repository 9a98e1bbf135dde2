/*
 * Declares the theme data contract, where results arrive through a callback that takes the theme
 * collection and an exception, plus the Theme name-and-path record.
 */
using System;
using System.Collections.ObjectModel;

namespace Quavelio.Common.Theme
{
    public interface IThemesDataService
    {
        void GetAllThemes(Action<ObservableCollection<Theme>, Exception> callback);

        void SetTheme(Theme theme);
    }

    public class Themes : ObservableCollection<Theme>
    {
    }

    public class Theme
    {
        public string Name { get; set; }

        public string Path { get; set; }
    }
}
