/*
 * Keeps Profile definitions deserialized from XML files in a table keyed by family number. Load
 * reads every .xml entry directly inside a folder and turns the Profile's idx name into a
 * TFamilyType value. It adds 100 to that key when the file name starts with "PCas". Get looks a
 * definition up by key, both ReloadFamilyDef overloads rebuild the same key and replace one entry
 * by rereading its file, and Unload empties the table.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using System.Globalization;
using TOPBase;

namespace TMetadata
{
    public class TFamilyManager
    {
        /// <summary>
        /// Keys are boxed ints holding the TFamilyType value, or that value plus 100 for "PCas"
        /// files; for example, family 5 from a PCas file is stored under key 105.
        /// </summary>
        private Hashtable m_htDefs = new Hashtable();

        public TStatus Load(String path)
        {
            try
            {
                // Only the top level of the folder is read, and the extension test ignores case,
                // so "x.XML" is loaded too.
                String[] entries = Directory.GetFileSystemEntries(path);
                foreach (String xmlPath in entries)
                {
                    FileInfo fileInfo = new FileInfo(xmlPath);
                    if (String.Compare(".xml", fileInfo.Extension, true, new CultureInfo("en-US", false)) == 0)
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(Profile));
                        StreamReader xmlStreamReader = new StreamReader(xmlPath);
                        Profile fd = (Profile)serializer.Deserialize(xmlStreamReader);
                        fd.FilePath = xmlPath;

                        Int32 idx = 0;

                        if (Utility.EnumNametoValue(typeof(TFamilyType), fd.idx, out idx))
                        {
                            // A name with the .xml extension has at least four characters, so
                            // Substring(0, 4) does not throw; the prefix test is case-sensitive.
                            if (fileInfo.Name.Substring(0, 4) == "PCas")
                            {
                                // Hashtable.Add throws when the key is already present, and the
                                // catch turns that into TESTFAIL; this includes keys left from an
                                // earlier Load, so call Unload first.
                                m_htDefs.Add(idx + 100, fd);
                            }
                            else
                            {
                                m_htDefs.Add(idx, fd);
                            }
                        }
                        else
                        {
                            xmlStreamReader.Close();

                            // A Profile whose idx names no TFamilyType stops the load with
                            // CONFIGURATIONERROR, and profiles added before it stay in the table.
                            return TStatus.CONFIGURATIONERROR;
                        }

                        xmlStreamReader.Close();
                    }
                }
            }
            catch
            {
                // Any failure, including a missing folder or XML that does not deserialize, ends
                // the load with TESTFAIL and keeps whatever was already added.
                return TStatus.TESTFAIL;
            }

            // A folder with no usable .xml files counts as a configuration error.
            if (m_htDefs.Count <= 0)
            {
                return TStatus.CONFIGURATIONERROR;
            }

            return TStatus.OK;
        }

        public TStatus Unload()
        {
            m_htDefs.Clear();
            return TStatus.OK;
        }

        public TStatus Get(Int32 idx, out Profile fd)
        {
            // The Hashtable indexer yields null for an absent key, so a missing entry gives
            // CONFIGURATIONERROR with fd set to null.
            fd = m_htDefs[idx] as Profile;
            if (fd == null)
            {
                return TStatus.CONFIGURATIONERROR;
            }

            return TStatus.OK;
        }

        public TStatus ReloadFamilyDef(String a_FileName)
        {
            TStatus result = TStatus.CONFIGURATIONERROR;

            if (!String.IsNullOrEmpty(a_FileName))
            {
                String a_FamilyTypeName = a_FileName;
                bool a_IsProgammableController = false;

                // Strips the "PCas" prefix and marks the key for the +100 offset, so "PCasXYZ" is
                // matched as "XYZ"; the name is upper-cased before the enum lookup.
                if (a_FileName.StartsWith("PCas", StringComparison.Ordinal))
                {
                    a_FamilyTypeName = a_FileName.Substring(4, a_FileName.Length - 4);
                    a_IsProgammableController = true;
                }

                Int32 a_FamilyType = 0;

                if (Utility.EnumNametoValue(typeof(TFamilyType), a_FamilyTypeName.ToUpper(System.Globalization.CultureInfo.InvariantCulture), out a_FamilyType))
                {
                    result = ReloadFamilyDef((TFamilyType)a_FamilyType, a_IsProgammableController);
                }
            }

            // Returns CONFIGURATIONERROR for a null or empty name, or for one that maps to no
            // TFamilyType.
            return result;
        }

        public TStatus ReloadFamilyDef(TFamilyType a_FamilyType, bool a_IsProgammableController)
        {
            Profile fd = null;
            TStatus tStatus = TStatus.INVALIDPARAMETER;
            int key = Convert.ToInt32(a_FamilyType);

            if (a_IsProgammableController)
            {
                key += 100;
            }

            // Overwrites the initial INVALIDPARAMETER; a key that is not in the table ends as
            // TESTFAIL rather than as Get's CONFIGURATIONERROR.
            tStatus = this.Get(key, out fd);

            //Check if we got the FD from HasTable.
            if (tStatus == TStatus.OK && fd != null)
            {
                //Get the xml file where FD is stored.
                if(File.Exists(fd.FilePath))
                {
                    try
                    {
                        File.SetAttributes(fd.FilePath, FileAttributes.Normal);

                        XmlSerializer serializer = new XmlSerializer(typeof(Profile));
                        Profile newFd;
                        using (StreamReader xmlStreamReader = new StreamReader(fd.FilePath))
                        {
                            newFd = (Profile)serializer.Deserialize(xmlStreamReader);
                        }
                        newFd.FilePath = fd.FilePath;

                        // The old entry is removed only after the new Profile has deserialized, so
                        // on any failure the old definition stays in the table.
                        m_htDefs.Remove(key);
                        this.m_htDefs.Add(key, newFd);
                    }
                    catch
                    {
                        tStatus=TStatus.TESTFAIL;  
                    }
                }
                else
                {
                    tStatus = TStatus.TESTFAIL;
                }
            }
            else
            {
                tStatus = TStatus.TESTFAIL;
            }

            return tStatus;
        }
    }
}
