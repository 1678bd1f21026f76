/*
 * Loads the OEM settings once, from OEM.ini beside the program, into a key-value map that is read
 * through GetStr.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace quaravel.WeChat.Core.Service
{
    /// <summary>
    /// 全局共用的变量
    /// </summary>
    public static class PublicVariablesService
    {
        /// <summary>
        /// 随程序发布的 OEM 设置（程序目录下的 OEM.ini）
        /// </summary>
        public static readonly OEMConfig OEM = new OEMConfig(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OEM.ini"));
    }

    /// <summary>
    /// OEM 设置文件：每行一条 key=value，# 开头的行是注释
    /// </summary>
    public class OEMConfig
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public OEMConfig(string path)
        {
            // A missing file leaves the map empty, so every lookup finds nothing.
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path))
            {
                int index = line.IndexOf('=');
                // Lines with no '=' or starting with '=' are skipped, and # counts only in the
                // first column. Keys and values are trimmed, and a repeated key keeps its last
                // value. Example: " title = A=B " stores title with the value "A=B".
                if (index > 0 && !line.StartsWith("#"))
                    values[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
            }
        }

        /// <summary>
        /// 读取设置，没有该项时返回空字符串
        /// </summary>
        public string GetStr(string key)
        {
            return values.TryGetValue(key, out string value) ? value : "";
        }
    }
}
