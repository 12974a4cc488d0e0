/*
 * Keeps a list of electrode parts and, for each position, its name, a generation state and a
 * preview flag, held in separate collections that share one integer index. AddElectrode appends to
 * all four at once, so index n means the same part everywhere. A current-position cursor moves
 * step by step or by looking up a part. The methods here that change state raise StateChanged
 * after the change, so a listener can refresh. Status lookups fall back to NotExecuted for indices
 * that have no entry.
 */
using ValvaNia.CAM;
using NXOpen;
 using NXOpen.UF;
using System;
using System.Collections.Generic;

namespace ValvaNia.CAM
{
    public class ElectrodeProgramState
    {
        // 状态变更事件（通知 UI）
        public event Action StateChanged;

        // 电极列表
        public List<Part> ElectrodeList { get; private set; } = new List<Part>();

        // 当前电极索引（-1 代表无电极）
        public int CurrentIndex { get; set; } = -1;


        /// <summary>
        /// 电极 → 是否已完成创建成功
        /// </summary>
        public Dictionary<int, ElectrodeState> GeneratedStatus { get; } = new Dictionary<int, ElectrodeState>();
        /// <summary>
        /// 电极 → 是否已经预览成功
        /// </summary>
        public Dictionary<int, bool> IsPreviewCreated { get; } = new Dictionary<int, bool>();


        /// <summary>
        /// 电极名字集合
        /// </summary>
        public List<string> ElectrodeNames { get; } = new List<string>();

        public Queue<string> PendingFiles { get; } = new Queue<string>();

        /// <summary>
        /// This is -1 when the list is empty; with three electrodes it is 2.
        /// </summary>
        public int MaxIndex => ElectrodeList.Count - 1;

        public bool HasElectrodes => ElectrodeList.Count > 0;

        /// <summary>
        /// CurrentIndex is publicly settable and starts at -1, so this check keeps
        /// CurrentElectrodeName and IsCurrentGenerated from indexing out of range.
        /// </summary>
        public bool IsCurrentIndexValid =>
            CurrentIndex >= 0 && CurrentIndex < ElectrodeList.Count;

        /// <summary>
        /// 添加电极
        /// </summary>
        public void AddElectrode(Part part)
        {
            if (part == null)
                return;

            // The new index is the count before appending, so a third electrode gets index 2 in
            // the list, the names and both dictionaries.
            int index = ElectrodeList.Count;

            ElectrodeList.Add(part);
            ElectrodeNames.Add(part.Name);
            // Each new electrode starts as not executed and not previewed, so a lookup by its
            // index finds an entry.
            GeneratedStatus[index] = ElectrodeState.NotExecuted;
            IsPreviewCreated[index] = false;

            // Only the first addition selects an electrode; later additions leave the cursor where
            // it is.
            if (ElectrodeList.Count == 1)
                CurrentIndex = 0;

            OnStateChanged();
        }





        /// <summary>
        /// 当前电极名称（UI 直接用）
        /// </summary>
        public string CurrentElectrodeName =>
            IsCurrentIndexValid ? ElectrodeNames[CurrentIndex] : null;

        /// <summary>
        /// 当前电极是否已经生成过
        /// </summary>
        public bool IsCurrentGenerated =>
            IsCurrentIndexValid &&
            GeneratedStatus.GetValueOrDefault(CurrentIndex, ElectrodeState.NotExecuted) != ElectrodeState.NotExecuted;

        /// <summary>
        /// 标记当前电极已宣告生成
        /// </summary>
        public void MarkCreated(int index)
        {
            // This sets only the preview flag, not GeneratedStatus, so IsCurrentGenerated does not
            // change.
            if (!IsValidIndex(index)) return;

            IsPreviewCreated[index] = true;
            OnStateChanged();
        }
        /// <summary>
        /// 标记当前电极已生成成功
        /// </summary>
        public void MarkSuccess(int index)
        {
            if (!IsValidIndex(index)) return;

            GeneratedStatus[index] = ElectrodeState.Success;

            OnStateChanged();
        }
        /// <summary>
        /// 标记当前电极已生成失败
        /// </summary>
        public void MarkFailed(int index)
        {
            if (!IsValidIndex(index)) return;

            GeneratedStatus[index] = ElectrodeState.Failed;
            OnStateChanged();
        }
        /// <summary>
        /// 切换到下一个电极
        /// </summary>
        public void MoveNext()
        {
            // This stops at the last index: with three electrodes and CurrentIndex 2, nothing
            // moves and no event fires. From -1 with a non-empty list, it moves to 0.
            if (CurrentIndex < ElectrodeList.Count - 1)
            {
                CurrentIndex++;
                OnStateChanged();
            }
        }

        /// <summary>
        /// 切换到上一个电极
        /// </summary>
        public void MovePrevious()
        {
            // From index 0 or -1, nothing moves and no event fires.
            if (CurrentIndex > 0)
            {
                CurrentIndex--;
                OnStateChanged();
            }
        }

        /// <summary>
        /// 状态变化统一出口
        /// </summary>
        private void OnStateChanged()
        {
            // The null-conditional call lets state change even when nothing has subscribed.
            StateChanged?.Invoke();
        }

        public void SetCurrentByPart(Part part)
        {
            // IndexOf returns the first match; a part not in the list leaves the cursor and the
            // event untouched.
            int index = ElectrodeList.IndexOf(part);
            if (index < 0)
                return;

            CurrentIndex = index;
            OnStateChanged();
        }
        /// <summary>
        /// 获取指定 index 的电极状态
        /// </summary>
        public ElectrodeState GetStatus(int index)
        {
            // Indices that were never added, including negative ones, report NotExecuted instead
            // of throwing.
            return GeneratedStatus.GetValueOrDefault(
                index,
                ElectrodeState.NotExecuted);
        }
        private bool IsValidIndex(int index)
        {
            return index >= 0 && index < ElectrodeList.Count;
        }
    }

    public static class DictionaryExtensions
    {
        public static TValue GetValueOrDefault<TKey, TValue>(
            this Dictionary<TKey, TValue> dict,
            TKey key,
            TValue defaultValue = default)
        {
            // This returns the stored value when the key exists, otherwise defaultValue; for
            // example, GetStatus(5) with three electrodes yields NotExecuted.
            return dict.TryGetValue(key, out var value)
                ? value
                : defaultValue;
        }
    }
}
