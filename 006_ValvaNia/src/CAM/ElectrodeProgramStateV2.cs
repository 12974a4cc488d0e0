/*
 * Keeps an ordered list of NX parts used as electrodes, along with per-position data: generation
 * status, preview flag, page state string, text config and error message. The dictionaries holding
 * that data are keyed by list position. ElectrodeList, ElectrodeNames and electrodeTags are
 * parallel lists, so any removal rebuilds all of them and renumbers every dictionary together. A
 * separate set tracks parts owned by the program, and a part can be owned without being an
 * electrode. SynchronizeOpenParts drops electrodes whose stored tag is no longer open and then
 * points CurrentIndex at the work part. Most mutating calls raise StateChanged so listeners can
 * refresh.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using NXOpen;

namespace ValvaNia.CAM
{
/// <summary>
/// Holds multi-electrode program state.
/// </summary>
public class ElectrodeProgramStateV2
{
    /// <summary>
    /// Entry i here, in electrodeTags and in ElectrodeNames describes the same electrode, and the
    /// index-keyed dictionaries below use those same positions.
    /// </summary>
    public List<NXOpen.Part> ElectrodeList { get; private set; } = new List<NXOpen.Part>();
    /// <summary>
    /// -1 means no electrode is selected; AddElectrode sets it to 0 when the first electrode
    /// arrives.
    /// </summary>
    public int CurrentIndex { get; set; } = -1;

    /// <summary>
    /// Evaluates to -1 when the list is empty.
    /// </summary>
    public int MaxIndex => ElectrodeList.Count - 1;
    public bool HasElectrodes => ElectrodeList.Count > 0;
    public bool IsCurrentIndexValid => CurrentIndex >= 0 && CurrentIndex < ElectrodeList.Count;

    public event Action StateChanged;

    /// <summary>
    /// A missing key is read as NotExecuted by GetStatus and IsCurrentGenerated.
    /// </summary>
    public Dictionary<int, ElectrodeState> GeneratedStatus { get; }
        = new Dictionary<int, ElectrodeState>();

    public Dictionary<int, bool> IsPreviewCreated { get; }
        = new Dictionary<int, bool>();

    public List<string> ElectrodeNames { get; }
        = new List<string>();
    /// <summary>
    /// Tags are captured when an electrode is added; SynchronizeOpenParts and GetPartTag use these
    /// stored values instead of reading Part.Tag again.
    /// </summary>
    private readonly List<NXOpen.Tag> electrodeTags = new List<NXOpen.Tag>();

    public Queue<string> PendingFiles { get; }
        = new Queue<string>();

    private readonly Dictionary<int, string> pageStates = new Dictionary<int, string>();
    private readonly Dictionary<int, CreateTextNodeData> textConfigs = new Dictionary<int, CreateTextNodeData>();
    private readonly Dictionary<int, string> errors = new Dictionary<int, string>();
    /// <summary>
    /// The tag set rejects duplicates, and the list keeps the Part objects that
    /// GetOwnedPartsSnapshot returns.
    /// </summary>
    private readonly HashSet<NXOpen.Tag> ownedPartTags = new HashSet<NXOpen.Tag>();
    private readonly List<NXOpen.Part> ownedParts = new List<NXOpen.Part>();

    public void AddElectrode(NXOpen.Part part, bool ownedByProgram = false)
    {
        if (part == null)
        {
            return;
        }

        // Ownership is registered before the duplicate check, so re-adding an existing electrode
        // with ownedByProgram true still marks it owned.
        if (ownedByProgram)
        {
            RegisterOwnedPart(part);
        }

        int existingIndex = FindIndex(part);
        // A duplicate is an existing entry that FindIndex matches by reference, tag or path. It
        // adds nothing and only selects that entry if nothing was selected; no StateChanged is
        // raised here.
        if (existingIndex >= 0)
        {
            if (CurrentIndex < 0)
            {
                CurrentIndex = existingIndex;
            }
            return;
        }

        // With two electrodes already present, the new one gets index 2, status NotExecuted and
        // preview false.
        int index = ElectrodeList.Count;
        NXOpen.Tag partTag = part.Tag;
        string partName = part.Name;
        ElectrodeList.Add(part);
        electrodeTags.Add(partTag);
        ElectrodeNames.Add(partName);
        GeneratedStatus[index] = ElectrodeState.NotExecuted;
        IsPreviewCreated[index] = false;

        if (ElectrodeList.Count == 1)
        {
            CurrentIndex = 0;
        }

        OnStateChanged();
    }

    public void RemoveElectrodes(IEnumerable<int> indices)
    {
        // The HashSet drops out-of-range and repeated indices, so passing a null or fully invalid
        // list changes nothing.
        var indexSet = new HashSet<int>((indices ?? Enumerable.Empty<int>()).Where(IsValidIndex));
        if (indexSet.Count == 0) return;

        var list = new List<NXOpen.Part>();
        var names = new List<string>();
        var tags = new List<NXOpen.Tag>();
        var status = new Dictionary<int, ElectrodeState>();
        var previewFlags = new Dictionary<int, bool>();
        var pages = new Dictionary<int, string>();
        var configs = new Dictionary<int, CreateTextNodeData>();
        var errors = new Dictionary<int, string>();
        int nextCurrentIndex = -1;

        // Survivors are copied in order to consecutive new positions. For example, removing {1}
        // from [A,B,C] moves C from 2 to 1 together with its status, preview, page, config and
        // error.
        for (int oldIndex = 0; oldIndex < ElectrodeList.Count; oldIndex++)
        {
            if (indexSet.Contains(oldIndex)) continue;
            int newIndex = list.Count;
            list.Add(ElectrodeList[oldIndex]);
            names.Add(ElectrodeNames[oldIndex]);
            tags.Add(electrodeTags[oldIndex]);
            if (GeneratedStatus.TryGetValue(oldIndex, out var stateValue))
                status[newIndex] = stateValue;
            if (IsPreviewCreated.TryGetValue(oldIndex, out var previewValue))
                previewFlags[newIndex] = previewValue;
            if (pageStates.TryGetValue(oldIndex, out var pageValue))
                pages[newIndex] = pageValue;
            if (textConfigs.TryGetValue(oldIndex, out var configValue))
                configs[newIndex] = configValue;
            // The local errors variable shadows the field, so this.errors refers to the stored
            // messages.
            if (this.errors.TryGetValue(oldIndex, out var errorValue))
                errors[newIndex] = errorValue;
            // Keeps the selection on the same part when that part survives.
            if (oldIndex == CurrentIndex)
                nextCurrentIndex = newIndex;
        }

        ElectrodeList.Clear();
        ElectrodeList.AddRange(list);
        ElectrodeNames.Clear();
        ElectrodeNames.AddRange(names);
        electrodeTags.Clear();
        electrodeTags.AddRange(tags);
        ReplaceIndexedValues(GeneratedStatus, status);
        ReplaceIndexedValues(IsPreviewCreated, previewFlags);
        ReplaceIndexedValues(pageStates, pages);
        ReplaceIndexedValues(textConfigs, configs);
        ReplaceIndexedValues(this.errors, errors);
        // If the selected part was removed, the old index is clamped into the new range: removing
        // {2} from [A,B,C] with current 2 gives min(max(2,0),1)=1. A current of -1 becomes 0 when
        // electrodes remain.
        CurrentIndex = list.Count == 0
            ? -1
            : nextCurrentIndex >= 0
                ? nextCurrentIndex
                : Math.Min(Math.Max(CurrentIndex, 0), list.Count - 1);
        OnStateChanged();
    }

    /// <summary>
    /// Clears and refills the existing instances, because GeneratedStatus and IsPreviewCreated are
    /// get-only and the others are readonly fields.
    /// </summary>
    private static void ReplaceIndexedValues<T>(
        Dictionary<int, T> target,
        Dictionary<int, T> values)
    {
        target.Clear();
        foreach (var entry in values) target.Add(entry.Key, entry.Value);
    }

    internal int[] SynchronizeOpenParts(IEnumerable<NXOpen.Part> openParts, NXOpen.Part workPart)
    {
        // Parts are compared by tag, so a different Part object with the same tag counts as still
        // open.
        var openTags = new HashSet<NXOpen.Tag>(openParts.Select(part => part.Tag));
        var indices = Enumerable.Range(0, ElectrodeList.Count)
            .Where(index => !openTags.Contains(electrodeTags[index]))
            .ToArray();
        // Ownership is forgotten before RemoveElectrodes, while the indices still refer to
        // pre-removal positions.
        foreach (var index in indices)
        {
            var closedPart = ElectrodeList[index];
            var closedTag = electrodeTags[index];
            ForgetClosedOwnedPart(closedPart, closedTag);
        }
        RemoveElectrodes(indices);
        // -1 results when there is no work part or it is not an electrode. StateChanged fires here
        // only if this differs from the index RemoveElectrodes left.
        var newCurrentIndex = workPart == null
            ? -1
            : electrodeTags.IndexOf(workPart.Tag);
        if (CurrentIndex != newCurrentIndex)
        {
            CurrentIndex = newCurrentIndex;
            OnStateChanged();
        }
        // The returned indices are the old positions, before renumbering.
        return indices;
    }

    internal NXOpen.Tag GetPartTag(int index)
    {
        // Out-of-range indices yield the default tag.
        return IsValidIndex(index) ? electrodeTags[index] : default(NXOpen.Tag);
    }

    public void RegisterOwnedPart(NXOpen.Part part)
    {
        if (part == null) return;
        // A second Part object carrying an already known tag is not added to ownedParts.
        if (ownedPartTags.Add(part.Tag))
        {
            ownedParts.Add(part);
        }
    }

    public bool IsOwnedPart(NXOpen.Part part)
    {
        if (part == null) return false;
        // If reading Tag throws, the part is reported as not owned.
        try
        {
            return ownedPartTags.Contains(part.Tag);
        }
        catch (Exception)
        {
            return false;
        }
    }

    public List<NXOpen.Part> GetOwnedPartsSnapshot()
    {
        // Returns a copy, so callers can iterate while ownership changes.
        return ownedParts.ToList();
    }

    /// <summary>Forgets every owned part the predicate matches.</summary>
    public void RemoveOwnedParts(Predicate<NXOpen.Part> match)
    {
        // ToList materializes the matches first, so ownedParts is not modified during enumeration.
        foreach (NXOpen.Part part in ownedParts.Where(candidate => match(candidate)).ToList())
        {
            try { ownedPartTags.Remove(part.Tag); } catch (Exception) { }
            ownedParts.Remove(part);
        }
    }

    public void ForgetClosedOwnedPart(NXOpen.Part part, NXOpen.Tag tag)
    {
        // Uses the supplied tag rather than part.Tag, and removes list entries by reference only.
        ownedPartTags.Remove(tag);
        ownedParts.RemoveAll(candidate => ReferenceEquals(candidate, part));
    }

    /// <summary>
    /// Resets owned parts and pending files as well as electrodes, and raises StateChanged once.
    /// </summary>
    public void Clear()
    {
        ElectrodeList.Clear();
        ElectrodeNames.Clear();
        electrodeTags.Clear();
        GeneratedStatus.Clear();
        IsPreviewCreated.Clear();
        PendingFiles.Clear();
        pageStates.Clear();
        textConfigs.Clear();
        errors.Clear();
        ownedPartTags.Clear();
        ownedParts.Clear();
        CurrentIndex = -1;
        OnStateChanged();
    }

    public string CurrentElectrodeName =>
        IsCurrentIndexValid ? ElectrodeNames[CurrentIndex] : null;

    /// <summary>
    /// True for any stored state other than NotExecuted, so Failed also counts as generated.
    /// </summary>
    public bool IsCurrentGenerated =>
        IsCurrentIndexValid &&
        GeneratedStatus.GetValueOrDefault(CurrentIndex, ElectrodeState.NotExecuted)
            != ElectrodeState.NotExecuted;

    public void MarkCreated(int index)
    {
        if (!IsValidIndex(index)) return;
        IsPreviewCreated[index] = true;
        OnStateChanged();
    }

    public void MarkSuccess(int index)
    {
        if (!IsValidIndex(index)) return;
        GeneratedStatus[index] = ElectrodeState.Success;
        errors.Remove(index);
        OnStateChanged();
    }

    public void MarkFailed(int index, string error = null)
    {
        if (!IsValidIndex(index)) return;
        GeneratedStatus[index] = ElectrodeState.Failed;
        // A blank message removes any earlier error rather than storing an empty one.
        if (string.IsNullOrWhiteSpace(error))
        {
            errors.Remove(index);
        }
        else
        {
            errors[index] = error;
        }
        OnStateChanged();
    }

    public void SetPageState(int index, string pageState)
    {
        // Blank page states are ignored, and setting an identical string raises no event.
        if (!IsValidIndex(index) || string.IsNullOrWhiteSpace(pageState)) return;
        var changed = !pageStates.TryGetValue(index, out var previous) ||
                      !string.Equals(previous, pageState, StringComparison.Ordinal);
        pageStates[index] = pageState;
        if (changed)
        {
            // previous is null when no state was stored. Unless the machining settings match, the
            // result is reset to NotExecuted and its error is dropped.
            if (!ElectrodeProgramPageSnapshotStoreV2.HasSameMachiningSettings(
                previous, pageState))
            {
                GeneratedStatus[index] = ElectrodeState.NotExecuted;
                errors.Remove(index);
            }
            OnStateChanged();
        }
    }

    public string GetPageState(int index)
    {
        return IsValidIndex(index) && pageStates.TryGetValue(index, out var state)
            ? state
            : null;
    }

    public void SetTextConfig(int index, CreateTextNodeData textConfig)
    {
        if (!IsValidIndex(index)) return;
        // A null config clears the entry. This method never raises StateChanged.
        if (textConfig == null)
        {
            textConfigs.Remove(index);
            return;
        }
        textConfigs[index] = textConfig;
    }

    public CreateTextNodeData GetTextConfig(int index)
    {
        return IsValidIndex(index) && textConfigs.TryGetValue(index, out var value)
            ? value
            : null;
    }

    public string GetError(int index)
    {
        return IsValidIndex(index) && errors.TryGetValue(index, out var error)
            ? error
            : null;
    }

    public void MoveNext()
    {
        // Stops at the last index; from -1 with electrodes present it moves to 0.
        if (CurrentIndex < ElectrodeList.Count - 1)
        {
            CurrentIndex++;
            OnStateChanged();
        }
    }

    public void MovePrevious()
    {
        // Stops at 0 and does nothing when the current index is -1.
        if (CurrentIndex > 0)
        {
            CurrentIndex--;
            OnStateChanged();
        }
    }

    private void OnStateChanged()
    {
        StateChanged?.Invoke();
    }

    public void SetCurrentByPart(NXOpen.Part part)
    {
        int index = FindIndex(part);
        // An unknown part leaves the selection unchanged; a known one raises StateChanged even
        // when it is already current.
        if (index < 0) return;
        CurrentIndex = index;
        OnStateChanged();
    }

    public ElectrodeState GetStatus(int index)
    {
        // No range check: an out-of-range index reads as NotExecuted.
        return GeneratedStatus.GetValueOrDefault(index, ElectrodeState.NotExecuted);
    }

    public int IndexOfPart(NXOpen.Part part)
    {
        return FindIndex(part);
    }

    private bool IsValidIndex(int index)
    {
        return index >= 0 && index < ElectrodeList.Count;
    }

    private int FindIndex(NXOpen.Part part)
    {
        if (part == null) return -1;

        for (int i = 0; i < ElectrodeList.Count; i++)
        {
            var existing = ElectrodeList[i];
            try
            {
                // Matches by reference first, then by tag, then by full path ignoring case when
                // both paths are non-blank.
                if (ReferenceEquals(existing, part) || existing.Tag == part.Tag)
                {
                    return i;
                }

                if (!string.IsNullOrWhiteSpace(existing.FullPath) &&
                    !string.IsNullOrWhiteSpace(part.FullPath) &&
                    string.Equals(existing.FullPath, part.FullPath, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            catch (Exception)
            {
                // A single disposed Part must not break navigation or duplicate checks.
            }
        }

        return -1;
    }
}
}
