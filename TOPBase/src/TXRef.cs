using System;
using System.Xml.Serialization;
using System.IO;

namespace TOPBase {
    #region class XRef
    // Thought these would involve something of a little more flesh and
    // descriptive, however they are straight forward.
    public class XRef {
        private Item[] itemsField;
        private string typeField;

        [XmlAttribute("type")]
        public string Type {
            get { return (typeField); }
            set { typeField = value; }
        }

        [XmlElement("item")]
        public Item[] Items {
            get { return (itemsField); }
            set { itemsField = value; }
        }
    }

    public class Item {
        private string nameField;
        private string valueField;

        [XmlAttribute("name")]
        public string Name {
            get { return (nameField); }
            set { nameField = value; }
        }
        [XmlAttribute("value")]
        public string Value {
            get { return (valueField); }
            set { valueField = value; }
        }
    }

    #endregion

    /// <summary>High level facade management to manage single instance
    /// XRef tables accessed out of TOPS.</summary>
    /// <remarks>Open the XRef, closes it...</remarks>
    public class TXRef {
        XRef m_xref;
        string fileName;

        /// <summary>Opens the specified file read-only.</summary>
        /// <param name="file">Indicates the file to open.</param>
        /// <returns>If opened, returns TRUE, FALSE otherwise.</returns>
        public bool Open(string file) {
            if (file != null) {

                if (TFile.IsFile(file) == true) {
                    StreamReader sr = null;
                    try {
                        XmlSerializer serializer = new XmlSerializer(
                            typeof(XRef));
                        sr = new StreamReader(file);
                        m_xref = (XRef)(serializer.Deserialize(sr));
                        fileName = file;
                        return (true);
                    } catch {
                    } finally {
                        if (sr != null) {
                            sr.Close();
                        }
                    }
                }
            }
            return (false);
        }

        /// <summary>Closes the XRef file.</summary>
        public void Close() {
            // After Close the file name is empty, and Save does nothing because the table is null.
            fileName = "";
            m_xref = null;
        }

        /// <summary>Creates a new XRef. Caller is responsible
        /// to close it and save it.</summary>
        /// <param name="file">Indicates the file to create.</param>
        /// <returns>If opened, returns TRUE, FALSE otherwise.</returns>
        public bool Create(string file) {
            if (file == null) {
                return (false);
            }
            fileName = file;
            m_xref = new XRef();
            return (true);
        }

        /// <summary>Adds a new XRef entry to a table.</summary>
        /// <param name="name">Indicates the name of the entry.</param>
        /// <param name="value">Indicates the value of the entry.</param>
        /// <returns>If Added, returns TRUE, FALSE otherwise.</returns>
        public bool Add(string name, string value) {
            if ((name == null) || (value == null)) {
                return (false);
            }

            if (m_xref != null) {
                if (m_xref.Items != null) {
                    int iLen = m_xref.Items.GetLength(0);
                    Item[] mItem = new Item[iLen + 1];
                    m_xref.Items.CopyTo(mItem, 0);
                    mItem[iLen] = new Item();
                    mItem[iLen].Name = name;
                    mItem[iLen].Value = value;
                    m_xref.Items = mItem;
                } else {
                    m_xref.Items = new Item[1];
                    m_xref.Items[0] = new Item();
                    m_xref.Items[0].Name = name;
                    m_xref.Items[0].Value = value;
                }
                return (true);
            }
            return (false);
        }

        /// <summary>Removes a XRef entry from a table.</summary>
        /// <param name="name">Indicates the name of the entry to remove.</param>
        /// <returns>If removed, returns TRUE, FALSE otherwise.</returns>
        public bool Remove(string name) {
            bool bRtn = false;
            if ((name != null) && (m_xref != null) && (m_xref.Items != null)
                && (this.FindPos(name) != (-1))) {
                // The new array is one shorter than the old one. When the name occurs more than
                // once, copying kept items runs past its end and throws IndexOutOfRangeException.
                Item[] mItem = new Item[m_xref.Items.GetLength(0) - 1];
                int ii = 0;
                foreach (Item item in m_xref.Items) {
                    if (item.Name != name) {
                        mItem[ii] = item;
                        ii++;
                    } else {
                        bRtn = true;
                    }
                }

                m_xref.Items = mItem;
            }
            return (bRtn);
        }

        /// <summary>Saves an XRef file, after changes.</summary>
        /// <returns>If saved, returns TRUE, FALSE otherwise.</returns>
        public bool Save() {
            if (m_xref != null) {
                try {
                    XmlSerializer serializer = new XmlSerializer(
                        typeof(XRef));
                    // The writer is not closed when Serialize throws, and the catch then reports
                    // false.
                    StreamWriter sw = new StreamWriter(fileName);
                    serializer.Serialize(sw, m_xref);
                    sw.Close();
                    return (true);
                } catch { }
            }
            return (false);
        }

        /// <summary>Finds the index of the requested XRef entry.</summary>
        /// <param name="name">Indicates the XRef entry to find.</param>
        /// <returns> Returns -1 on error or fails for what ever reasons,
        /// >= 0 on found. </returns>
        public int FindPos(string name) {
            if ((name != null) && (m_xref != null) && (m_xref.Items != null)) {
                int iCount = 0;
                foreach (Item item in m_xref.Items) {
                    if (item.Name == name) {
                        return (iCount);
                    }
                    iCount++;
                }
            }
            return (-1);
        }

        /// <summary>Find the XRef entries associated value.</summary>
        /// <param name="name">Indicates the XRef entry to find.</param>
        /// <returns> Returns associated value in XRef entry, 
        /// else NULL on error. </returns>
        public string Find(string name) {
            if ((name != null) && (m_xref != null) && (m_xref.Items != null)) {
                foreach (Item item in m_xref.Items) {
                    if (item.Name == name) {
                        return (item.Value);
                    }
                }
            }
            // nothing found...
            return (null);
        }

        /// <summary>The type associated with this stored file.</summary>
        public string Type {
            get {
                // Reads as the empty string when no table is open. Writes are dropped in that
                // case.
                return ((m_xref != null) ? m_xref.Type : "");
            }
            set {
                if (m_xref != null) {
                    m_xref.Type = value;
                }
            }
        }
    }
}
