using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Data;

namespace FenraNor
{
    /// <summary>
    /// A column of a StackedDataGridView: shown in the header grid and in every section grid.
    /// </summary>
    public class StackedDataGridColumn
    {
        private bool _Visible = true;

        /// <summary>
        /// Column name; empty takes the BoundColumn name.
        /// </summary>
        public string Name { get; set; }
        public string ColumnHeading { get; set; }
        /// <summary>
        /// Name of the bound data property.
        /// </summary>
        public string BoundColumn { get; set; }
        /// <summary>
        /// Fixed width; 0 fills the free space.
        /// </summary>
        public int Width { get; set; }
        [DefaultValue(true)]
        public bool Visible { get { return _Visible; } set { _Visible = value; } }
        public StackedDataGridViewColumnTypes ColumnType { get; set; }
    }

    /// <summary>
    /// A section of a StackedDataGridView bound to a DataTable.
    /// </summary>
    public class StackedDataGridTable
    {
        public DataTable DataTable { get; set; }
        public string DataTableName { get; set; }
    }

    /// <summary>
    /// A section of a StackedDataGridView bound to a list of objects.
    /// </summary>
    public class StackedDataGridList : ArrayList
    {
        public string DataListName { get; set; }
    }

    /// <summary>
    /// Collection that raises CollectionChanged on every change.
    /// </summary>
    public class StackedDataGridCollection<T> : Collection<T>
    {
        public event CollectionChangeEventHandler CollectionChanged;

        private void changed(CollectionChangeAction action, object item)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, new CollectionChangeEventArgs(action, item));
        }

        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); changed(CollectionChangeAction.Add, item); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); changed(CollectionChangeAction.Refresh, item); }
        protected override void RemoveItem(int index) { T item = this[index]; base.RemoveItem(index); changed(CollectionChangeAction.Remove, item); }
        protected override void ClearItems() { base.ClearItems(); changed(CollectionChangeAction.Refresh, null); }
    }

    public class StackedDataGridColumnCollection : StackedDataGridCollection<StackedDataGridColumn>
    {
        public StackedDataGridColumnCollection(StackedDataGridView owner) { }
    }

    public class StackedDataGridTableCollection : StackedDataGridCollection<StackedDataGridTable>
    {
        public StackedDataGridTableCollection(StackedDataGridView owner) { }
    }

    public class StackedDataGridListCollection : StackedDataGridCollection<StackedDataGridList>
    {
        public StackedDataGridListCollection(StackedDataGridView owner) { }
    }

    /// <summary>
    /// Design-time editor of StackedDataGridView.Columns.
    /// </summary>
    public class StackedDataGridColumnCollectionEditor : CollectionEditor
    {
        public StackedDataGridColumnCollectionEditor(Type type) : base(type) { }
    }

    /// <summary>
    /// Design-time code serializer of StackedDataGridView.
    /// </summary>
    public class StackedDataGridSerializer : CodeDomSerializer
    {
    }
}
