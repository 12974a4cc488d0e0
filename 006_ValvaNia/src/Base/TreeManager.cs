/*
 * Binds a List<T> of rows to an NXOpen BlockStyler Tree: each row becomes one node whose columns
 * show the row's property values, and NodeObjects maps every row to its node for lookup, update
 * and delete. Columns come either from a ColumnInfo array passed to the constructor or, on the
 * first DataSource assignment, from public properties marked with ShowOnColumnAttribute. A saved
 * layout under the customize key overrides index, width and visibility. Columns must exist before
 * CreateNode, RefreshNode or UpdateNode run, because those methods iterate the column list.
 * TreeColumnComparer orders columns by Index, then by property name.
 */
using System.Collections.Generic;
using NXOpen;
using NXOpen.BlockStyler;
using DormeTia.Customer;
using System.Linq;
using System.Reflection;
using System;
using DormeTia;
using GalnoZo;

namespace ValvaNia.Base
{
    /// <summary>
    /// 對BlockStyler.Tree進行巡覽列資料設定,包含資料來源、顯示欄位、欄位設定檔等控制
    /// 使用方式 TreeManager<YourDataRowType> treeManager = new TreeManager<YourDataRowType>(specifyTree);
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class TreeManager<T>
    {
        /// <summary>
        /// Set true once columns have been built by CreateColumn or InitializeColumns; after that
        /// CreateColumn returns early, so later DataSource assignments never insert columns a
        /// second time.
        /// </summary>
        private bool _DataChanged = false;
        /// <summary>
        /// Set true after RefreshNode has built nodes from DataSource; it lets RefreshNode(false)
        /// refresh texts in place instead of rebuilding the tree.
        /// </summary>
        private bool _NodeCreated = false;
        /// <summary>
        /// Layout loaded from CustomerData under the customize key, or a new empty one;
        /// RecoverWidth replaces its column list with the current headers, and SaveColumnLayout
        /// writes it back under the same key.
        /// </summary>
        private ColumnSetupData _ColumnSetupData;        
        /// <summary>
        /// Null until columns are built; CreateNode, UpdateNodeDataLine and ShowColumnSetupDialog
        /// all read it, so calling them earlier dereferences null.
        /// </summary>
        private List<ColumnInfo> _ColumnHeaders;
        private readonly Tree _TreeControl;
        private readonly string _CustomizeKey;
        /// <summary>
        /// 當樹節點與資料表中建立對應關系后，樹節點將使用此屬性顯示圖標，若此屬性為空或null則不顯示圖標
        /// </summary>
        public string DisplayIcon { get; set; }
        /// <summary>
        /// 當樹節點與資料表中建立對應關系后，若資料表中列名與此屬性字符串相同則使用此列所對應的值顯示圖標
        /// </summary>
        public string ImageField { get; set; }

        /// <summary>
        /// Written only by the CurrentNode setter.
        /// </summary>
        private T _CurrentDataRow;
        public T CurrentDataRow 
        {
            get
            {
                return _CurrentDataRow;
            }        
        }

        private Node _RawCurrentNode;
        public Node CurrentNode
        {
            get
            {
                return _RawCurrentNode;
            }
            set
            {
                // The node is stored before the lookup below, so if the lookup throws, CurrentNode
                // already holds the new node while CurrentDataRow keeps its old row.
                _RawCurrentNode = value;
                if (_RawCurrentNode != null)
                {
                    // GetValue uses First(), so a node that is not in NodeObjects throws
                    // InvalidOperationException here.
                    _CurrentDataRow = GetValue(_RawCurrentNode);
                }
                else
                {
                    _CurrentDataRow = default(T);
                }
            }
        }

        public List<string> NotVisibleColumns { get; set; }

        /// <summary>
        /// Keys use T's own equality, so two rows that compare equal cannot both be mapped; the
        /// public setter swaps the whole map without touching the tree.
        /// </summary>
        private Dictionary<T, Node> _NodeObjects;

        public Dictionary<T, Node> NodeObjects
        {
            get => _NodeObjects;
            set => _NodeObjects = value;
        }

        /// <summary>
        /// 初始化TreeManager
        /// </summary>
        /// <param name="treeControl">欲進行資料來源對應的Tree控制項</param>
        /// <param name="customizeKey">唯一Key字符串,用於記錄此Tree的顯示欄位及欄位寬度等</param>
        public TreeManager(Tree treeControl, string customizeKey) : this(treeControl, customizeKey, null)
        {

        }
        /// <summary>
        /// 初始化TreeManager
        /// </summary>
        /// <param name="treeControl">欲進行資料來源對應的Tree控制項</param>
        /// <param name="customizeKey">唯一Key字符串,用於記錄此Tree的顯示欄位及欄位寬度等</param>
        /// <param name="columnInfos">使用者欲自訂的欄位資訊</param>
        public TreeManager(Tree treeControl, string customizeKey, ColumnInfo[] columnInfos)
        {
            // Both arguments are required; the key is used for loading and saving the layout.
            if (treeControl == null)
                throw new ArgumentNullException("treeControl");
            if (customizeKey == null)
                throw new ArgumentNullException("customizeKey");

            _TreeControl = treeControl;
            _CustomizeKey = customizeKey;            
            // The "as" cast turns a missing record, or one stored as another type, into null,
            // which is then replaced by an empty layout.
            _ColumnSetupData = CustomerData.GetCustomerData(_CustomizeKey) as ColumnSetupData;
            
            if (_ColumnSetupData == null)
            {
                _ColumnSetupData = new ColumnSetupData();
            }
            // Created before InitializeColumns because that method consults it; during
            // construction the list is still empty, so no column is hidden by it on this path.
            NotVisibleColumns = new List<string>();
            NodeObjects = new Dictionary<T, Node>();
            // With no array, or an empty one, column creation waits for the first DataSource
            // assignment.
            if (columnInfos != null && columnInfos.Length > 0)
                InitializeColumns(columnInfos);
        }

        private List<T> _DataSource;
        /// <summary>
        /// 樹顯示資料來源
        /// </summary>
        public List<T> DataSource
        {
            get
            {
                return _DataSource;
            }
            set
            {
                // Lists compare by reference: assigning the same list again does nothing, and a
                // different list calls CreateColumn, which only does work the first time.
                if (_DataSource != value)
                {
                    _DataSource = value;
                    CreateColumn();
                }
            }
        }
        /// <summary>
        /// 取得對應資料行的Node節點
        /// </summary>
        /// <param name="rowData"></param>
        /// <returns></returns>
        public Node GetNode(T rowData)
        {
            // Returns null for a row with no node; a null row makes the dictionary lookup throw
            // ArgumentNullException.
            if (NodeObjects.ContainsKey(rowData))
                return NodeObjects[rowData];
            else
                return null;
        }
        /// <summary>
        /// 取得對應Node的資料行
        /// </summary>
        /// <param name="node">Node節點</param>
        /// <returns></returns>
        public T GetValue(Node node)
        {
            // Linear scan comparing node references, so cost grows with the number of mapped rows;
            // an unmapped node makes First() throw.
            return NodeObjects.Where(dic => dic.Value == node).First().Key;
        }
        /// <summary>
        /// 刪除所有節點
        /// </summary>
        public void ClearNode()
        {
            // Empties the map, then removes every top-level node from the tree.
            NodeObjects.Clear();
            ClearNodes();
        }
        /// <summary>
        /// 新增節點,請注意!節點建立後會自動與提供之資料行建立對應關係
        /// </summary>
        /// <param name="parentNode">欲插入節點之父節點</param>
        /// <param name="afterNode">欲插入節點之同層上一個兄弟節點,若為null則插入首位</param>
        /// <param name="dataRow">欲顯示之資料行</param>
        /// <param name="nodeState">節點選擇狀態 (0x0 for unselected; 0x1 for selected; 0x2 for disabled)</param>
        /// <param name="showSubColumn">為是否顯示節點狀態列</param>
        public Node CreateNode(Node parentNode, Node afterNode, T dataRow, int nodeState = 0, bool showSubColumn = true)
        {
            // The DisplayIcon property is passed on as the fallback icon.
            return CreateNode(parentNode, afterNode, dataRow, this.DisplayIcon, nodeState, showSubColumn);
        }
        /// <summary>
        /// 新增節點,請注意!節點建立後會自動與提供之資料行建立對應關係
        /// </summary>
        /// <param name="parentNode">欲插入節點之父節點(null時直接由rootNode繼承)</param>
        /// <param name="afterNode">欲插入節點之同層上一個兄弟節點,若為null則插入首位</param>
        /// <param name="dataRow">欲顯示之資料行</param>
        /// <param name="displayIcon">顯示圖標之路徑</param>
        /// <param name="nodeState">節點選擇狀態(0x0 for unselected; 0x1 for selected; 0x2 for disabled)</param>
        /// <param name="showSubColumn">是否顯示節點狀態列</param>
        public Node CreateNode(Node parentNode, Node afterNode, T dataRow, string displayIcon, int nodeState = 0, bool showSubColumn = true)
        {
            // A null row creates nothing and returns null.
            if (dataRow == null)
                return null;
            Node node = null;
            //逐一建立子欄位, 第一欄位為主資料
            foreach (ColumnInfo col in _ColumnHeaders)
            {
                object showValue = null;
                //取得對應列名的屬性
                PropertyInfo p = dataRow.GetType().GetProperty(col.PropertyName);
                if (p != null)
                {
                    showValue = p.GetValue(dataRow);
                }
                //顯示值不為null則進行後序處理
                if (showValue != null)
                {
                    //若顯示值為enum型別, 則根據註釋之字串資訊顯示
                    if (showValue.GetType().IsEnum)
                    {
                        // Maps an enum value to its declared field and shows GetItemDispName for
                        // it; a combined flags value such as "A, B" has no single field, so
                        // GetField returns null and the raw enum value is shown.
                        FieldInfo ef = showValue.GetType().GetField(showValue.ToString());
                        if (ef != null)
                        {
                            showValue = ef.GetItemDispName();
                        }
                    }

                    //若此列為索引欄位(0)則新增一節點,否則設定節點對應子欄位的顯示值
                    if (col.Index == 0)
                    {
                        node = _TreeControl.CreateNode(showValue != null ? showValue.ToString() : null);
                        // The new node is inserted under parentNode after afterNode, with the Last
                        // option; RefreshNode passes null for both.
                        _TreeControl.InsertNode(node, parentNode, afterNode, Tree.NodeInsertOption.Last);
                        //決定是否設定節點圖示
                        if (!string.IsNullOrEmpty(ImageField))
                        {
                            PropertyInfo imagePropertyInfo = dataRow.GetType().GetProperty(ImageField);
                            if (imagePropertyInfo != null)
                            {
                                object IconPath = imagePropertyInfo.GetValue(dataRow);
                                if (IconPath != null)
                                {
                                    node.DisplayIcon = IconPath.ToString();
                                    node.SelectedIcon = IconPath.ToString();
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(displayIcon))
                                    {
                                        node.DisplayIcon = displayIcon;
                                        node.SelectedIcon = displayIcon;
                                    }
                                }
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(displayIcon))
                                {
                                    node.DisplayIcon = displayIcon;
                                    node.SelectedIcon = displayIcon;
                                }
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(displayIcon))
                            {
                                node.DisplayIcon = displayIcon;
                                node.SelectedIcon = displayIcon;
                            }
                        }
                    }
                    else
                    {
                        // Sub-column text is written only when requested and only once the Index 0
                        // column has produced a node.
                        if (showSubColumn && node != null)
                        {
                            node.SetColumnDisplayText(col.Index, showValue.ToString());
                        }
                    }
                }
            }
            // A node is mapped only if the Index 0 column created one.
            if (node != null)
            {
                node.SetState(nodeState);
                // Add throws ArgumentException for a row already in the map; by then the node has
                // already been inserted into the tree.
                NodeObjects.Add(dataRow, node);
            }
            return node;
        }
        /// <summary>
        /// 刪除特定節點
        /// </summary>
        /// <param name="dataRow">欲刪除的資料行</param>
        public void DeleteNode(T dataRow)
        {
            // Rows with no node are ignored; otherwise the tree node is deleted first, then the
            // map entry.
            if (NodeObjects.ContainsKey(dataRow))
            {
                Node node = NodeObjects[dataRow];
                _TreeControl.DeleteNode(node);
                NodeObjects.Remove(dataRow);
            }
        }
        /// <summary>
        /// 更新節點(會重新建立所有節點路徑)
        /// </summary>
        /// <param name="dataSourceChanged">是否有更動完整性</param>
        public void RefreshNode(bool dataSourceChanged,int nodeState = 0)
        {
            if (_TreeControl == null)
                return;
            // 沒有資料來源時僅清除節點
            if (DataSource == null)
            {
                ClearNodes();
                NodeObjects.Clear();
                return;
            }

            // 利用資料來源建立節點 or 更新節點
            List<T> dataCollection = DataSource;
            // An empty list clears the tree and map but leaves _NodeCreated as it was.
            if (dataCollection.Count < 1)
            {
                ClearNodes();
                NodeObjects.Clear();
            }
            else
            {
                // When the list is not flagged as changed and nodes already exist, only the texts
                // of mapped rows are refreshed; rows added to or removed from the list are not
                // reflected.
                if (!dataSourceChanged)
                {
                    if (_NodeCreated)
                    {
                        UpdateNode();
                        return;
                    }
                }
                // On a rebuild, existing top-level nodes are deleted only if an earlier
                // RefreshNode created them.
                if (_NodeCreated)
                {
                    ClearNodes();
                }

                NodeObjects.Clear();

                // One top-level node per row, in list order, each given nodeState.
                foreach (T rowData in dataCollection)
                {
                    CreateNode(null, null, rowData,nodeState);
                }
                _NodeCreated = true;
            }
        }        
        /// <summary>
        /// 刪除特定節點
        /// </summary>
        /// <param name="data">欲刪除資料行</param>
        public void DeleteNodeByData(T data)
        {
            // Same effect as DeleteNode, but the map entry is removed before the tree node is
            // deleted.
            if (NodeObjects.ContainsKey(data))
            {
                Node node = NodeObjects[data];
                NodeObjects.Remove(data);
                _TreeControl.DeleteNode(node);
            }
        }
        /// <summary>
        /// 更新特定格資料內容
        /// </summary>
        /// <param name="dataRow">欲更新的資料行</param>
        public void UpdateNode(T dataRow)
        {
            // Rows with no node are ignored.
            if (NodeObjects.ContainsKey(dataRow))
            {
                Node node = NodeObjects[dataRow];
                //將目前格資料內容設定為對應資料
                UpdateNodeDataLine(node, dataRow);
            }
        }
        /// <summary>
        /// 更新整個節點內容
        /// </summary>
        public void UpdateNode()
        {
            // UpdateNodeDataLine neither adds nor removes map entries, so enumerating NodeObjects
            // here is allowed.
            foreach (KeyValuePair<T, Node> node in NodeObjects)
            {           
                Node newNode = node.Value;
                //將目前格資料內容設定為對應資料
                UpdateNodeDataLine(newNode, node.Key);
            }
        }
        /// <summary>
        /// 儲存欄位資訊
        /// </summary>
        /// <param name="setWidth">決定是否蒐集目前欄位寬度進行儲存</param>
        public void SaveColumnLayout(bool setWidth)
        {
            // Reads each column's current width from the tree by its Index, with a floor of 10;
            // for example, a dragged width of 4 is saved as 10.
            if (setWidth)
            {
                foreach (ColumnInfo currInfo in _ColumnSetupData.ColumnInfos)
                {
                    currInfo.Width = _TreeControl.GetColumnWidth(currInfo.Index);
                    if (currInfo.Width < 10)
                    {
                        currInfo.Width = 10;
                    }
                }
            }
            // Saved under the customize key so the next manager built with that key reloads it in
            // the constructor.
            CustomerData.SaveCustomerData(_CustomizeKey, _ColumnSetupData);
        }
        /// <summary>
        /// 開啟欄位設定
        /// </summary>
        public void ToSetting()
        {
            // The dialog gets this manager's own layout object; on Ok the layout is saved without
            // re-reading widths from the tree.
            TreeColumnLayoutDialog theDialog = new TreeColumnLayoutDialog();
            theDialog.ColumnSetup = _ColumnSetupData;
            NXOpen.Selection.Response result = theDialog.Show();
            if (result == NXOpen.Selection.Response.Ok)
            {
                SaveColumnLayout(false);
            }
        }
        /// <summary>
        /// 顯示欄位設定畫面
        /// </summary>
        /// <returns>設定結果</returns>
        public NXOpen.Selection.Response ShowColumnSetupDialog()
        {
            try
            {
                // Property names in header order; if columns were never built, the null header
                // list throws here, which is caught below and reported, returning Cancel.
                List<string> columns = _ColumnHeaders.Select(e => e.PropertyName).ToList();
                ColumnSetupDialog dialog = new ColumnSetupDialog(_TreeControl, _CustomizeKey, columns);
                return dialog.Show();
            }
            catch (Exception error)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Column Setup", NXOpen.NXMessageBox.DialogType.Error, error.ToString());
                return NXOpen.Selection.Response.Cancel;
            }
        }
        /// <summary>
        /// 建立欄位
        /// </summary>
        private void CreateColumn()
        {
            // Columns are built at most once per manager, and only after a data source is set.
            if (DataSource == null)
                return;
            if (_DataChanged)
            {
                return;
            }
            if (_TreeControl == null)
            {
                return;
            }
            Type listtype = typeof(T);
            // Only public instance properties carrying ShowOnColumnAttribute become columns, so
            // NotVisibleColumns must be filled before DataSource is first assigned to have any
            // effect.
            PropertyInfo[] pis = listtype.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            _ColumnHeaders = new List<ColumnInfo>();

            //依類別內Attribute進行欄位建立   
            foreach (PropertyInfo pi in pis)
            {
                Attribute att = pi.GetCustomAttribute(typeof(ShowOnColumnAttribute));
                if (att != null)
                {
                    ShowOnColumnAttribute tca = (ShowOnColumnAttribute)att;
                    ColumnInfo ci = CreateColumnInfo(pi, tca);
                    if (NotVisibleColumns.Contains(ci.PropertyName))
                    {
                        ci.Visible = false;
                    }
                    _ColumnHeaders.Add(ci);
                }
            }
            // Sorts, numbers and inserts the columns, then marks them as built.
            RecoverWidth();
            _DataChanged = true;
        }       
        /// <summary>
        /// 依據給定的欄位資訊建立欄位
        /// </summary>
        /// <param name="columnInfos"></param>
        private void InitializeColumns(ColumnInfo[] columnInfos)
        {
            // Appends to any existing headers rather than replacing them.
            if (_ColumnHeaders == null)
            {
                _ColumnHeaders = new List<ColumnInfo>();
            }
            foreach (ColumnInfo col in columnInfos)
            {
                // A saved entry with the same PropertyName wins, keeping its saved index, width
                // and visibility.
                ColumnInfo ci = GetColumnInfoByIni(col);
                if (NotVisibleColumns.Contains(ci.PropertyName))
                {
                    ci.Visible = false;
                }
                _ColumnHeaders.Add(ci);
            }
            RecoverWidth();
            _DataChanged = true;
        }
        /// <summary>
        /// 完成欄位寬度與欄位順序重設至左欄標籤
        /// </summary>
        private void RecoverWidth()
        {
            // Sorts by Index, then PropertyName, and renumbers from 0, so gaps and duplicates
            // collapse. Example: X at 5, A at 2 and B at 2 become A=0, B=1, X=2. Each column is
            // then inserted into the tree with its width and visibility.
            TreeColumnComparer treeColumnComparer = new TreeColumnComparer();
            _ColumnHeaders.Sort(treeColumnComparer);
            int i = 0;
            foreach (ColumnInfo ci in _ColumnHeaders)
            {
                ci.Index = i;
                _TreeControl.InsertColumn(ci.Index, ci.DisplayText, ci.Width);
                _TreeControl.SetColumnVisible(ci.Index, ci.Visible);
                i++;
            }

            // Saved entries that match no current column are dropped; the layout now holds the
            // same ColumnInfo objects as the headers, so later width or index changes show in
            // both.
            _ColumnSetupData.ColumnInfos.Clear();
            _ColumnSetupData.ColumnInfos.AddRange(_ColumnHeaders);
        }
        /// <summary>
        /// 清除截至目前為止建立之節點
        /// </summary>
        private void ClearNodes()
        {
            // Deletes the current root node repeatedly and stops once RootNode is null;
            // NodeObjects is left alone, so callers clear it themselves.
            while (_TreeControl.RootNode != null)
            {
                Node node = _TreeControl.RootNode;
                _TreeControl.DeleteNode(node);
            }
        }
        /// <summary>
        /// 透過欲顯示欄位資訊產生欄位資訊
        /// </summary>
        /// <param name="pi">泛型對應屬性</param>
        /// <param name="tca">顯示欄位Attribute</param>
        /// <returns></returns>
        private ColumnInfo CreateColumnInfo(PropertyInfo pi, ShowOnColumnAttribute tca)
        {
            // The column title comes from GetItemDispName on the property.
            string columnName = pi.GetItemDispName(); 
            ColumnInfo col = _ColumnSetupData.ColumnInfos.Where(e => e.PropertyName == pi.Name).FirstOrDefault();
            // A saved entry keeps its saved index, width and visibility; only its title is
            // refreshed.
            if (col != null)
            {
                col.DisplayText = columnName;

                if (col.Width < 10)
                {
                    col.Width = 10;
                }

                return col;
            }
            else
            {
                // With no saved entry, values come from the attribute, and DefaultIndex and
                // DefaultVisible record those attribute values.
                col = new ColumnInfo();
                col.DisplayText = columnName;
                col.PropertyName = pi.Name;
                col.Index = tca.ColumnIndex;
                col.Visible = tca.Visible;
                col.Width = tca.ColumnWidth;
                col.DefaultVisible = tca.Visible;
                col.DefaultIndex = tca.ColumnIndex;
                col.DisplayText = columnName;

                if (col.Width < 10)
                {
                    col.Width = 10;
                }
                return col;
            }                 
        }
        /// <summary>
        /// 利用欄位設定檔取得欄位資訊
        /// </summary>
        /// <param name="col"></param>
        /// <returns></returns>
        private ColumnInfo GetColumnInfoByIni(ColumnInfo col)
        {
            // A saved entry with a matching PropertyName is returned with the caller's
            // DisplayText; otherwise the caller's object itself is used, with its width floored at
            // 10.
            ColumnInfo returnInfo = _ColumnSetupData.ColumnInfos.Where(e => e.PropertyName == col.PropertyName).FirstOrDefault();
            if (returnInfo != null)
            {
                returnInfo.DisplayText = col.DisplayText;

                if (returnInfo.Width < 10)
                {
                    returnInfo.Width = 10;
                }
                return returnInfo;
            }
            else
            {
                if (col.Width < 10)
                {
                    col.Width = 10;
                }
                return col;
            }
        }
        /// <summary>
        /// 更新節點內容
        /// </summary>
        /// <param name="node">目標節點</param>
        private void UpdateNodeDataLine(Node node, T rowData)
        {
            // Uses the same value rules as CreateNode, but a null value leaves that cell's
            // existing text unchanged, and icons are not touched.
            foreach (ColumnInfo col in _ColumnHeaders)
            {
                object showValue = null;
                //取得屬性名稱
                PropertyInfo p = rowData.GetType().GetProperty(col.PropertyName);
                if (p != null)
                {
                    showValue = p.GetValue(rowData);
                }
                if (showValue != null)
                {
                    //若為enum則根據enum添加之註釋腳本顯示            
                    if (showValue.GetType().IsEnum)
                    {
                        FieldInfo ef = showValue.GetType().GetField(showValue.ToString());
                        if (ef != null)
                        {
                            showValue = ef.GetItemDispName();
                        }
                    }                         
                    // Index 0 updates the node's main text; other indexes update their sub-column.
                    if (col.Index == 0)
                    {
                        node.DisplayText = showValue.ToString();
                    }
                    else
                    {
                        node.SetColumnDisplayText(col.Index, showValue.ToString());
                    }
                }
            }
        }
    }
    /// <summary>
    /// 欄位比較器
    /// </summary>
    public class TreeColumnComparer : IComparer<ColumnInfo>
    {
        /// <summary>
        /// 欄位比較方式
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(ColumnInfo x, ColumnInfo y)
        {
            // Null sorts before any column, and two nulls are equal.
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                return -1;
            }
            else
            {
                if (y == null)
                    return 1;
                // Ties on Index are broken by ordinal PropertyName, so the order is deterministic.
                // Example: "Code" and "Name", both at Index 1, sort with "Code" first.
                int result = x.Index.CompareTo(y.Index);
                if (result == 0)
                    result = String.Compare(x.PropertyName, y.PropertyName, StringComparison.Ordinal);
                return result;
            }
        }
    }
}
