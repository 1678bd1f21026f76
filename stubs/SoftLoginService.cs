/*
 * Stand-in for the sign-in and licence service, which these machines lack. It always refuses: the
 * user is a trial user with no name whose time ends today, and nothing here turns that into a paid
 * user. The announcements it would serve are read from the url it is given, a file path (relative
 * to the program's folder) or an http url, one "title|link" a line; Announcement.txt ships beside
 * this file.
 */
using quaravel.WeChat.Core.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace quaravel.WeChat.Core.Service
{
    public static class SoftLoginService
    {
        public static EnumerationSoftUserType UserType
        {
            get { return EnumerationSoftUserType.User_Try; }
        }

        public static string UserName
        {
            get { return ""; }
        }

        public static DateTime ExpTime
        {
            get { return DateTime.Today; }
        }

        /// <summary>
        /// The main window, set once it is loaded.
        /// </summary>
        public static object OwnerWindow { get; set; }

        /// <summary>
        /// Reads the announcements at url; an empty list when it cannot be read.
        /// </summary>
        public static List<TAnnouncementItme> LoadAnnouncement(string url)
        {
            string text;
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                    text = new WebClient() { Encoding = Encoding.UTF8 }.DownloadString(url);
                else
                    text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, url));
            }
            catch
            {
                return new List<TAnnouncementItme>();
            }
            return text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.Split(new[] { '|' }, 2))
                .Select(parts => new TAnnouncementItme() { Name = parts[0], Value = parts.Length > 1 ? parts[1] : "" })
                .ToList();
        }
    }
}
