/*
 * Persists flat name/value settings as child elements of an XML file's root and reads them back
 * into dictionaries. It also serialises objects to XML text and stores strings in the current
 * user's registry hive. ReadFromXml and SaveToXml share one layout: each root child's element name
 * is the key and its trimmed text is the value, and SaveToXml names the root Feep when it creates
 * the file. Failures are swallowed: DeXMLSerialize logs and returns default, ReadFromXml returns
 * null, and SaveToXml returns with a newly created or emptied file removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;
using log4net;
using Alritec.Framework.Plugin.Core.Util;

namespace Alritec.Printer.Alritec.Util
{
    /// <summary>
    /// Xm操作类
    /// </summary>
    public class XmlOperation
    {
        /// <summary>
        /// Logger shared by the class; only DeXMLSerialize writes to it.
        /// </summary>
        private static ILog log = LogUtil.GetLogger<XmlOperation>();
        private static string RootKeyX64;
        private static string RootKeyX32;

        static XmlOperation()
        {
            RootKeyX64 = @"SOFTWARE\Wow6432Node\Alritec";
            RootKeyX32 = @"SOFTWARE\Alritec";
        }

        public static void WriteRegedit(string _Key, string _value)
        {
            if (IntPtr.Size == 8)
            {
                RegistryKey currentUser = Registry.CurrentUser;
                RegistryKey key = currentUser.CreateSubKey(RootKeyX64, RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (key != null)
                {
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
                    // A missing key or value leaves the result as the empty string.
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
        /// 字符串反序列化
        /// </summary>
        /// <param name="xmlString">序列化字符串</param>
        public static T DeXMLSerialize<T>(string xmlString)
        {
            // Any failure, including malformed XML, is logged with its message and stack trace and
            // returns default(T). Callers cannot tell a failure from a null result.
            try
            {

                T t = default(T);

                using (StringReader sr = new StringReader(xmlString))
                {
                    XmlSerializer formatter = new XmlSerializer(typeof(T));
                    t = (T)formatter.Deserialize(sr);
                    sr.Close();
                }

                return t;
            }
            catch (Exception ex)
            {
                log.Error(ex.ToString());
                return default(T);
            }
        }

        /// <summary>
        /// 对象序列化字符串
        /// </summary>
        public static string XMLSerialize<T>(T entity)
        {
            string xml = "";
            using (MemoryStream ms = new MemoryStream())
            {
                // This uses the declared type T rather than the runtime type of entity.
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(ms, entity);
                // Rewinds before reading. The serializer leaves the position at the end, so
                // without this ReadToEnd would return an empty string.
                ms.Position = 0;
                StreamReader sr = new StreamReader(ms);
                xml = sr.ReadToEnd();
            }

            return xml;
        }

        #region 登录数据读取

        /// <summary>
        /// 读取离线抄报登录信息文件，保存到字典中
        /// </summary>
        /// <returns>存在则返回字典对象，不存在则返回空</returns>
        public static Dictionary<string, string> ReadFromA9OfflineXml(string path)
        {
            // Stays null when the file is missing, whereas ReadFromXml gives an empty dictionary
            // in that case. A load failure inside ReadFromXml also gives null.
            Dictionary<string, string> dataList = null;

            if (File.Exists(path))
            {
                ReadFromXml(path, out dataList);
            }

            return dataList;
        }

        #endregion

        #region 基本数据读取与保存

        /// <summary>
        /// 从XML中读取数据，保存到字典中
        /// </summary>
        /// <param name="path">XML的全路径</param>
        /// <param name="dataList">字典对象</param>
        public static void ReadFromXml(string path, out Dictionary<string, string> dataList)
        {
            if (!File.Exists(path))
            {
                dataList = new Dictionary<string, string>();
                return;
            }

            FileStream fileReader = null;

            try
            {
                dataList = new Dictionary<string, string>();

                XmlDocument doc = new XmlDocument();
                // A null resolver stops the loader from fetching any external DTD or entity the
                // file references.
                doc.XmlResolver = null;
                // FileMode.Open with no FileAccess opens the file for read and write, so a
                // read-only file fails to load and the result is null.
                fileReader = new FileStream(path, FileMode.Open);
                doc.Load(fileReader);

                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    // Only root children that have content are read; <B/> and comment nodes have
                    // no child nodes and are skipped. For <Feep><A> 1 </A><B/><A>2</A></Feep> the
                    // result is {A:"1"}, because the first of two same-named elements wins.
                    if (node.ChildNodes.Count == 0)
                        continue;
                    // InnerText joins the text of any nested elements, so nesting is flattened
                    // into one value.
                    string subNodeTxt = node.InnerText.Trim();
                    if (dataList.ContainsKey(node.Name)) continue;
                    dataList.Add(node.Name, subNodeTxt);
                }
            }
            catch
            {
                // Any parse or I/O error discards the partly built dictionary and returns null
                // instead of throwing.
                dataList = null;
            }
            finally
            {
                if (fileReader != null)
                    fileReader.Dispose();
            }
        }

        /// <summary>
        /// 保存字典数据到XML中
        /// </summary>
        /// <param name="path">XML的全路径</param>
        /// <param name="dataList">字典对象</param>
        public static void SaveToXml(string path, Dictionary<string, string> dataList)
        {
            FileStream fileWriter = null;
            FileStream fileReader = null;

            try
            {
                XmlDocument doc = null;
                if (false == File.Exists(path))
                {
                    // A new file is created empty and kept open until the document is ready.
                    fileWriter = new FileStream(path, FileMode.OpenOrCreate);
                    doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.InnerXml = "<Feep></Feep>";
                }
                else
                {
                    fileReader = new FileStream(path, FileMode.Open);
                    doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(fileReader);
                }

                foreach (string key in dataList.Keys)
                {
                    // GetElementsByTagName searches the whole document, not just the root's
                    // children, so a nested element with the same name counts as existing.
                    if (doc.GetElementsByTagName(key).Count <= 0)
                    {
                        // 附加节点
                        XmlNode nodeTemp = doc.CreateElement(key);
                        nodeTemp.InnerText = dataList[key];
                        doc.DocumentElement.AppendChild(nodeTemp);
                    }
                    else
                    {
                        // 修改节点
                        XmlNode nodeTemp = doc.GetElementsByTagName(key).Item(0);
                        nodeTemp.InnerText = dataList[key];
                        // AppendChild moves the existing node to the end of the root. For
                        // <Feep><A>1</A><B>2</B></Feep> and {A:"9", C:"3"}, the saved file is
                        // <Feep><B>2</B><A>9</A><C>3</C></Feep>.
                        doc.DocumentElement.AppendChild(nodeTemp);
                    }
                }
                // Both streams are closed before the path is reopened. FileStream's default
                // sharing would refuse a second open of the same file for writing.
                if (fileReader != null)
                    fileReader.Dispose();
                if (fileWriter != null)
                    fileWriter.Dispose();
                // FileMode.Create truncates the file, so the whole document is rewritten. From
                // here on, a failure in Save sends the catch block to delete the file.
                fileWriter = new FileStream(path, FileMode.Create);
                doc.Save(fileWriter);
            }
            catch
            {
                // Only a file that this call created or already emptied is deleted; an existing
                // file that fails to load, or a key that is not a valid element name, leaves it as
                // it was.
                if (fileWriter != null)
                    File.Delete(path);
            }
            finally
            {
                if (fileWriter != null)
                    fileWriter.Dispose();
                if (fileReader != null)
                    fileReader.Dispose();
            }
        }

        #endregion
    }
}
