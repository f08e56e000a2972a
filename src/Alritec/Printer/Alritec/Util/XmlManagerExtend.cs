/*
 * Stores string values under a fixed key in the current user's registry hive, and converts objects
 * to and from XML text with XmlSerializer. The key path is chosen on each call by process bitness
 * from the two paths set in the static constructor. Serialisation errors propagate to the caller.
 */
using System;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace Alritec.Printer.Alritec.Util
{
    /// <summary>
    /// Xm操作类
    /// </summary>
    public class XmlManagerExtend
    {
        private static string RootKeyX64;
        private static string RootKeyX32;

        static XmlManagerExtend()
        {
            RootKeyX64 = @"SOFTWARE\Wow6432Node\Alritec";
            RootKeyX32 = @"SOFTWARE\Alritec";
        }

        public static void WriteRegedit(string _Key, string _value)
        {
            // An 8-byte pointer means a 64-bit process, which uses the path containing
            // Wow6432Node; a 32-bit process uses the plain path.
            if (IntPtr.Size == 8)
            {
                RegistryKey currentUser = Registry.CurrentUser;
                RegistryKey key = currentUser.CreateSubKey(RootKeyX64, RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (key != null)
                {
                    // Passing a string stores a REG_SZ value, creating the named value or
                    // overwriting it.
                    key.SetValue(_Key, _value);
                    key.Close();
                }
            }
            else
            {
                RegistryKey currentUser = Registry.CurrentUser;
                RegistryKey key = currentUser.CreateSubKey(RootKeyX32, RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (key != null)
                {
                    key.SetValue(_Key, _value);
                    key.Close();
                }
            }
        }

        public static string ReadRegedit(string Key)
        {
            string defaultValue = "";
            if (IntPtr.Size == 8)
            {
                RegistryKey currentUser = Registry.CurrentUser;
                RegistryKey key = currentUser.OpenSubKey(RootKeyX64, RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (key != null)
                {
                    // A missing key or value yields the empty string, never null.
                    defaultValue = key.GetValue(Key, "").ToString();
                    key.Close();
                }
            }
            else
            {
                RegistryKey currentUser = Registry.CurrentUser;
                RegistryKey key = currentUser.OpenSubKey(RootKeyX32, RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (key != null)
                {
                    defaultValue = key.GetValue(Key, "").ToString();
                    key.Close();
                }
            }
            return defaultValue;
        }

        /// <summary>  
        /// 序列化  
        /// </summary>  
        public static string XmlSerialize<T>(T obj)
        {
            string xml = "";

            using (StringWriter sw = new StringWriter())
            {
                // This uses the runtime type, so a derived object serialises as itself and a null
                // obj throws NullReferenceException. ToString after Close still returns the text,
                // because StringWriter keeps its buffer.
                XmlSerializer serializer = new XmlSerializer(obj.GetType());
                serializer.Serialize(sw, obj);
                sw.Close();
                xml = sw.ToString();
            }

            return xml;
        }

        /// <summary>  
        /// 反序列化  
        /// </summary>  
        public static T XmlDeserialize<T>(string xmlString)
        {
            T t = default(T);

            using (StringReader sr = new StringReader(xmlString))
            {
                // This uses typeof(T), so XML that XmlSerialize wrote for a derived runtime type
                // has a different root name and fails here. Unlike XmlOperation.DeXMLSerialize,
                // failures throw.
                XmlSerializer formatter = new XmlSerializer(typeof(T));
                t = (T)formatter.Deserialize(sr);
                sr.Close();
            }

            return t;
        }

        /// <summary>
        /// 设置XML文件节点的属性值
        /// </summary>
        /// <param name="searchKey">节点名称</param>
        public static void SetLogNodeAttribute(string fileName, string searchKey, string attrName, string attrNewValue)
        {
        }
    }
}
