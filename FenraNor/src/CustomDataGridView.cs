using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FenraNor
{
    /// <summary>
    /// Double-buffered DataGridView used by the stacked grid and the standalone grid.
    /// </summary>
    public class CustomDataGridView : DataGridView
    {
        public CustomDataGridView()
        {
            DoubleBuffered = true;
        }

        protected override void OnDefaultCellStyleChanged(EventArgs e)
        {
            // A style given without a font paints with the grid's font, as under .NET; Mono
            // would paint it with none.
            if (DefaultCellStyle.Font == null)
                DefaultCellStyle.Font = Font;
            base.OnDefaultCellStyleChanged(e);
        }
    }

    /// <summary>
    /// Column whose cells show ButtonImageNormal for any value other than null/false.
    /// </summary>
    public class DataGridViewImageButtonColumn : DataGridViewImageColumn
    {
        public DataGridViewImageButtonColumn()
        {
            CellTemplate = new DataGridViewImageButtonCell();
        }

        public Image ButtonImageNormal { get; set; }

        public override object Clone()
        {
            DataGridViewImageButtonColumn c = (DataGridViewImageButtonColumn)base.Clone();
            c.ButtonImageNormal = ButtonImageNormal;
            return c;
        }
    }

    public class DataGridViewImageButtonCell : DataGridViewImageCell
    {
        public override Type ValueType { get { return typeof(object); } }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            if (value == null || value == DBNull.Value || false.Equals(value))
                return null;
            return ((DataGridViewImageButtonColumn)OwningColumn).ButtonImageNormal;
        }
    }

    /// <summary>
    /// Column whose cells show the image paired with the text of the cell's value, e.g. value 1
    /// shows Image2 when Image2Text is "1".
    /// </summary>
    public class DataGridViewValueImagePairsColumn : DataGridViewImageColumn
    {
        internal Image[] images = new Image[9];
        internal string[] texts = new string[9];

        public DataGridViewValueImagePairsColumn()
        {
            CellTemplate = new DataGridViewValueImagePairsCell();
        }

        public Image Image1 { get { return images[0]; } set { images[0] = value; } }
        public Image Image2 { get { return images[1]; } set { images[1] = value; } }
        public Image Image3 { get { return images[2]; } set { images[2] = value; } }
        public Image Image4 { get { return images[3]; } set { images[3] = value; } }
        public Image Image5 { get { return images[4]; } set { images[4] = value; } }
        public Image Image6 { get { return images[5]; } set { images[5] = value; } }
        public Image Image7 { get { return images[6]; } set { images[6] = value; } }
        public Image Image8 { get { return images[7]; } set { images[7] = value; } }
        public Image Image9 { get { return images[8]; } set { images[8] = value; } }
        public string Image1Text { get { return texts[0]; } set { texts[0] = value; } }
        public string Image2Text { get { return texts[1]; } set { texts[1] = value; } }
        public string Image3Text { get { return texts[2]; } set { texts[2] = value; } }
        public string Image4Text { get { return texts[3]; } set { texts[3] = value; } }
        public string Image5Text { get { return texts[4]; } set { texts[4] = value; } }
        public string Image6Text { get { return texts[5]; } set { texts[5] = value; } }
        public string Image7Text { get { return texts[6]; } set { texts[6] = value; } }
        public string Image8Text { get { return texts[7]; } set { texts[7] = value; } }
        public string Image9Text { get { return texts[8]; } set { texts[8] = value; } }

        public override object Clone()
        {
            DataGridViewValueImagePairsColumn c = (DataGridViewValueImagePairsColumn)base.Clone();
            c.images = (Image[])images.Clone();
            c.texts = (string[])texts.Clone();
            return c;
        }
    }

    public class DataGridViewValueImagePairsCell : DataGridViewImageCell
    {
        public override Type ValueType { get { return typeof(object); } }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            DataGridViewValueImagePairsColumn col = (DataGridViewValueImagePairsColumn)OwningColumn;
            int i = Array.IndexOf(col.texts, Convert.ToString(value));
            return i < 0 ? null : col.images[i];
        }
    }
}
