/*
 * Maps a setup page to the path of a bundled HTML file in the html folder under the application's
 * startup directory.
 */
using System.Windows.Forms;

namespace MileRa.ViewModels.Constants
{
    static class HtmlFile
    {
        public static string getUri(PageType page)
        {
            string html_uri = Application.StartupPath + "/html/";
            // Both router-search pages share one file, and the classic access point page uses a
            // combined file. Any other page gets only the html folder path, with no file name.
            switch (page)
            {
                case PageType.Easy_RouterSearch:
                case PageType.Classic_RouterSearch:
                    html_uri += "contents(5951).html";
                    break;

                case PageType.Easy_AccessPoint_Guest:
                    html_uri += "contents(5952).html";
                    break;

                case PageType.Easy_AccessPoint_Main:
                    html_uri += "contents(5953).html";
                    break;

                case PageType.Classic_AccessPoint:
                    html_uri += "contents(5953+5952).html";
                    break;
            }
            return html_uri;
        }
    }
}
