/*
 * Supports an electrode program dialog built on an NX BlockStyler tree with three cooperating
 * classes. The image presenter decodes a base64 image, writes a compressed PNG to a uniquely named
 * temp file and passes its path to a caller-supplied setter. It records only the latest file and
 * deletes the previous one each time. The resolver maps tree nodes to their stored values, looking
 * up step groups in the working scheme by id. The controller uses the resolver to read the
 * selection, expand or collapse sibling chains, reselect a row after the tree is rebuilt, and
 * gather the selected operation items.
 */
using GalnoZo;
using ValvaNia.Base;
using ValvaNia.CAM.Data;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 电极加工程式图片保存和临时文件管理。
    /// 不负责控件绑定和对话框生命周期。
    /// </summary>
    internal sealed class ElectrodeProgramImagePresenterV2 : IDisposable
    {
        private readonly Action<string> _setImageFile;
        private readonly Action<Exception> _showUpdateFailure;
        /// <summary>
        /// Path of the PNG most recently handed to _setImageFile. It is deleted when a newer file
        /// replaces it or when Clear or Dispose runs.
        /// </summary>
        private string _temporaryImageFile;

        public ElectrodeProgramImagePresenterV2(
            Action<string> setImageFile,
            Action<Exception> showUpdateFailure)
        {
            _setImageFile = setImageFile ?? throw new ArgumentNullException(nameof(setImageFile));
            _showUpdateFailure = showUpdateFailure ?? throw new ArgumentNullException(nameof(showUpdateFailure));
        }

        /// <summary>
        /// Blank or undecodable input just clears the image. A decoded image is saved as a new temp
        /// PNG, given to the setter, then recorded in place of the old file. Any exception deletes
        /// the new file, clears, and is reported through _showUpdateFailure rather than rethrown.
        /// </summary>
        public void Update(string imageBase64)
        {
            string newImageFile = null;

            try
            {
                if (string.IsNullOrWhiteSpace(imageBase64))
                {
                    Clear();
                    return;
                }

                using (var rotatedImage = GalnoZo.Utils.ImageHelper.Base64ToImage(imageBase64))
                {
                    if (rotatedImage == null)
                    {
                        Clear();
                        return;
                    }

                    // A fresh Guid name means the new file never overwrites the one still recorded
                    // in _temporaryImageFile.
                    newImageFile = Path.Combine(
                        Path.GetTempPath(),
                        $"ManufacturingScheme_{Guid.NewGuid()}.png");

                    using (var compressedImage = GalnoZo.Utils.ImageHelper.CompressImage(
                        rotatedImage,
                        200,
                        160))
                    {
                        compressedImage.Save(
                            newImageFile,
                            System.Drawing.Imaging.ImageFormat.Png);
                    }
                }

                // The setter runs before the file is recorded. If it throws, the catch deletes the
                // new file, and Clear removes the previously recorded one.
                _setImageFile(newImageFile);
                ReplaceTemporaryImageFile(newImageFile);
                // Ownership now sits with _temporaryImageFile, so the catch block must not delete
                // this path.
                newImageFile = null;
            }
            catch (Exception exception)
            {
                DeleteTemporaryImageFile(newImageFile);
                Clear();
                _showUpdateFailure(exception);
            }
        }

        public void Clear()
        {
            try
            {
                // Setter failures are swallowed so the old temp file is still deleted. This
                // matters because Update's catch path also calls Clear.
                _setImageFile(string.Empty);
            }
            catch (Exception)
            {
            }

            var oldTemporaryImageFile = _temporaryImageFile;
            // The field is emptied before the delete, so a later Clear or Dispose does not try to
            // delete the same path again.
            _temporaryImageFile = null;

            DeleteTemporaryImageFile(oldTemporaryImageFile);
        }

        public void Dispose()
        {
            Clear();
        }

        private void ReplaceTemporaryImageFile(string newImageFile)
        {
            var oldTemporaryImageFile = _temporaryImageFile;
            _temporaryImageFile = newImageFile;

            DeleteTemporaryImageFile(oldTemporaryImageFile);
        }

        /// <summary>
        /// Null or blank paths are ignored, and delete errors are swallowed, so a locked file may
        /// stay on disk.
        /// </summary>
        private static void DeleteTemporaryImageFile(string imageFile)
        {
            if (string.IsNullOrWhiteSpace(imageFile))
            {
                return;
            }

            try
            {
                if (File.Exists(imageFile))
                {
                    File.Delete(imageFile);
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// 电极加工程式树节点识别。
    /// </summary>
    internal sealed class ElectrodeProgramTreeNodeResolverV2
    {
        private readonly TreeManager<object> _treeManager;
        private readonly WorkingScheme _workingScheme;

        public ElectrodeProgramTreeNodeResolverV2(
            TreeManager<object> treeManager,
            WorkingScheme workingScheme)
        {
            _treeManager = treeManager ?? throw new ArgumentNullException(nameof(treeManager));
            _workingScheme = workingScheme ?? throw new ArgumentNullException(nameof(workingScheme));
        }

        /// <summary>
        /// Yields null for a null node, a node the tree manager cannot resolve, or a value that is
        /// not an OperationItemData.
        /// </summary>
        public OperationItemData TryGetItem(Node node)
        {
            return TryGetValue(node) as OperationItemData;
        }

        public StepGroup TryGetGroup(Node node)
        {
            var placeholder = TryGetValue(node) as StepGroupPlaceholder;
            // A placeholder carries only GroupId, and the returned group is whatever FindGroup
            // gives for that id.
            return placeholder == null ? null : _workingScheme.FindGroup(placeholder.GroupId);
        }

        private object TryGetValue(Node node)
        {
            if (node == null)
            {
                return null;
            }

            // Only these two exception types are treated as "no value", and any other exception
            // propagates to the caller.
            try
            {
                return _treeManager.GetValue(node);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            catch (KeyNotFoundException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// 电极加工程式树节点的选择、展开和刷新。
    /// </summary>
    internal sealed class ElectrodeProgramTreeControllerV2
    {
        private readonly Tree _tree;
        private readonly TreeManager<object> _treeManager;
        private readonly ElectrodeProgramTreeNodeResolverV2 _nodeResolver;
        private readonly Action _refreshNodes;

        public ElectrodeProgramTreeControllerV2(
            Tree tree,
            TreeManager<object> treeManager,
            ElectrodeProgramTreeNodeResolverV2 nodeResolver,
            Action refreshNodes)
        {
            _tree = tree ?? throw new ArgumentNullException(nameof(tree));
            _treeManager = treeManager ?? throw new ArgumentNullException(nameof(treeManager));
            _nodeResolver = nodeResolver ?? throw new ArgumentNullException(nameof(nodeResolver));
            _refreshNodes = refreshNodes ?? throw new ArgumentNullException(nameof(refreshNodes));
        }

        public OperationItemData TryGetItem(Node node)
        {
            return _nodeResolver.TryGetItem(node);
        }

        public StepGroup TryGetGroup(Node node)
        {
            return _nodeResolver.TryGetGroup(node);
        }

        public Node GetFirstSelectedNode()
        {
            var selectedNodes = _tree.GetSelectedNodes();
            // Returns null if the tree reports no selection array or only null entries.
            return selectedNodes?.FirstOrDefault(node => node != null);
        }

        /// <summary>
        /// Expands the given node and every sibling after it, not its children. Passing a level's
        /// first child expands the whole level.
        /// </summary>
        public void Expand(Node node)
        {
            var current = node;
            while (current != null)
            {
                current.Expand(Node.ExpandOption.Expand);
                current = current.NextSiblingNode;
            }
        }

        public void Collapse(Node node)
        {
            var current = node;
            while (current != null)
            {
                current.Expand(Node.ExpandOption.Collapse);
                current = current.NextSiblingNode;
            }
        }

        /// <summary>
        /// Rows are reselected after _refreshNodes. Ordinary rows are looked up as the same object.
        /// A placeholder is matched by GroupId instead, because the refresh may have keyed a new
        /// placeholder instance. If nothing matches, no node is selected or scrolled to.
        /// </summary>
        public void RefreshAndReselect(object currentRow)
        {
            var selectedValue = currentRow;
            _refreshNodes();

            if (currentRow is StepGroupPlaceholder oldPlaceholder)
            {
                selectedValue = _treeManager.NodeObjects.Keys
                    .OfType<StepGroupPlaceholder>()
                    .FirstOrDefault(item => item.GroupId == oldPlaceholder.GroupId);
            }

            if (selectedValue != null && _treeManager.NodeObjects.ContainsKey(selectedValue))
            {
                var node = _treeManager.NodeObjects[selectedValue];
                node.ScrollTo(0, Node.Scroll.Top);
                _tree.SelectNode(node, true, true);
            }
        }

        /// <summary>
        /// Each selected group node contributes all items of its group. A selected item node is
        /// skipped when its parent node is also selected, since the group already covers it. For
        /// example, selecting group G (items A, B), its child A, and an item C elsewhere yields A,
        /// B, C.
        /// </summary>
        public OperationItemData[] CollectSelectedOperationItems()
        {
            var selectedNodes = _tree.GetSelectedNodes() ?? new Node[0];
            var selectedGroups = selectedNodes
                .Where(node => TryGetGroup(node) != null)
                .ToArray();

            var commandResults = selectedNodes
                .Where(node => !selectedGroups.Contains(node.ParentNode))
                .Select(TryGetItem)
                .Where(item => item != null);

            var groupResults = selectedGroups
                .SelectMany(node => TryGetGroup(node).Items);

            // Distinct uses default equality and drops items reached more than once, such as one
            // item found through two selected groups.
            return groupResults
                .Concat(commandResults)
                .Distinct()
                .ToArray();
        }
    }

}
