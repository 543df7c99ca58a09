/*
 * Records undo/redo steps as blocks. A block is the set of changes to every registered monitor
 * since the last snapshot. Each monitor's state is a list of keyed values, and comparing this list
 * with the monitor's baseline gives a pair of delta lists: one that undoes the change and one that
 * redoes it. Undo and redo move whole blocks between two stacks and write the chosen deltas back
 * into the monitors. Monitors are found by their handle, which is their index in the monitor list.
 * Only the stacks can be saved to a bundle and loaded back, as one Base64 string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TorraNex
{
    /// <summary>
    /// One monitored value: StateID (with StateValue), or a cell X,Y,Z of a matrix.
    /// </summary>
    public class CState : IState
    {
        public int StateID { get; set; }
        public int StateValue { get; set; }
        public int X { get; private set; }
        public int Y { get; private set; }
        public int Z { get; private set; }

        /// <summary>
        /// A state made this way has X, Y and Z at 0. compare matches states by the key (StateID,
        /// X, Y, Z).
        /// </summary>
        public CState(int StateID, int StateValue)
        {
            this.StateID = StateID;
            this.StateValue = StateValue;
        }

        /// <summary>
        /// A matrix cell state keeps StateID at 0, so its key differs from others only by X, Y and
        /// Z.
        /// </summary>
        public CState(int x, int y, int z, int StateValue)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.StateValue = StateValue;
        }
    }

    /// <summary>
    /// A change of one monitored value; DeltaValue is the value to set.
    /// </summary>
    public class CDelta : IDelta
    {
        public int DeltaID { get; set; }
        public enDeltaType DeltaType { get; set; }
        public int DeltaValue { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Z { get; set; }

        public CDelta(enDeltaType DeltaType, int DeltaID, int X, int Y, int Z, int DeltaValue)
        {
            this.DeltaType = DeltaType;
            this.DeltaID = DeltaID;
            this.X = X;
            this.Y = Y;
            this.Z = Z;
            this.DeltaValue = DeltaValue;
        }
    }

    public static class CExtensionMethodsUndoRedo
    {
        /// <summary>
        /// Writes the count, then six ints per delta in the order type, id, X, Y, Z, value. The
        /// foreach casts each item to CDelta and throws if the list holds any other IDelta.
        /// </summary>
        public static void Write(this BinaryWriter bw, List<IDelta> Deltas)
        {
            bw.Write(Deltas.Count);
            foreach (CDelta D in Deltas)
            {
                bw.Write((int)D.DeltaType);
                bw.Write(D.DeltaID);
                bw.Write(D.X);
                bw.Write(D.Y);
                bw.Write(D.Z);
                bw.Write(D.DeltaValue);
            }
        }

        public static List<IDelta> ReadDeltaList(this BinaryReader br)
        {
            int iCount = br.ReadInt32();
            List<IDelta> lstDeltas = new List<IDelta>();
            for (int i = 0; i < iCount; i++)
            {
                // C# evaluates arguments left to right, so the six reads follow the order in which
                // Write wrote the fields.
                lstDeltas.Add(new CDelta((enDeltaType)br.ReadInt32(), br.ReadInt32(), br.ReadInt32(), br.ReadInt32(), br.ReadInt32(), br.ReadInt32()));
            }
            return lstDeltas;
        }
    }

    /// <summary>
    /// Undo/redo by snapshots: each TakeSnapshot compares every monitor with its last state and stores the changes as one block (one user step).
    /// </summary>
    public class CUndoRedo
    {
        private const string KEY_BLOCKS = "UR.Blocks";

        public delegate void UndoRedoEvent(object sender);
        public event UndoRedoEvent StartOfUndoProcess;
        public event UndoRedoEvent StartOfRedoProcess;
        public event UndoRedoEvent EndOfUndoProcess;
        public event UndoRedoEvent EndOfRedoProcess;
        public event UndoRedoEvent RevertedBackward;
        public event UndoRedoEvent RevertedForward;
        public event UndoRedoEvent SnapshotTaken;

        /// <summary>
        /// _lstBaselines is parallel to _lstItems: the entry at a handle is the state of that
        /// monitor at the last snapshot or Begin.
        /// </summary>
        private List<IMonitorItem> _lstItems = new List<IMonitorItem>();
        private List<List<IState>> _lstBaselines = new List<List<IState>>();
        /// <summary>
        /// Both lists are stacks whose last entry is the newest block. A block has one segment for
        /// each monitor that changed.
        /// </summary>
        private List<List<CUndoRedoBlockSegment>> _lstUndo = new List<List<CUndoRedoBlockSegment>>();
        private List<List<CUndoRedoBlockSegment>> _lstRedo = new List<List<CUndoRedoBlockSegment>>();

        public bool CanRevertBackward { get { return _lstUndo.Count > 0; } }
        public bool CanRevertForward { get { return _lstRedo.Count > 0; } }

        /// <summary>
        /// Registers a monitor; one of the same name is replaced and keeps its handle.
        /// </summary>
        public void AddMonitorItem(IMonitorItem Item)
        {
            // When a monitor of the same name is replaced, it keeps the old handle, so the
            // segments already stored for that handle apply to the new monitor. Its baseline
            // becomes its current state, so earlier changes are never recorded.
            int iHandle = _lstItems.FindIndex(i => i.Name == Item.Name);
            if (iHandle < 0)
            {
                iHandle = _lstItems.Count;
                _lstItems.Add(Item);
                _lstBaselines.Add(null);
            }
            Item.Handle = iHandle;
            _lstItems[iHandle] = Item;
            _lstBaselines[iHandle] = Item.Save();
        }

        /// <summary>
        /// Makes the current state of every monitor its new baseline, so changes made since the
        /// last snapshot are not recorded.
        /// </summary>
        public void Begin()
        {
            foreach (IMonitorItem item in _lstItems)
            {
                _lstBaselines[item.Handle] = item.Save();
            }
        }

        public void TakeSnapshot()
        {
            List<CUndoRedoBlockSegment> lstBlock = new List<CUndoRedoBlockSegment>();
            foreach (IMonitorItem item in _lstItems)
            {
                List<IState> lstNow = item.Save();
                List<IDelta> lstUndo = new List<IDelta>();
                List<IDelta> lstRedo = new List<IDelta>();
                compare(_lstBaselines[item.Handle], lstNow, lstUndo, lstRedo);
                // compare always adds undo and redo deltas in pairs, so an empty redo list means
                // this monitor did not change.
                if (lstRedo.Count > 0)
                {
                    lstBlock.Add(new CUndoRedoBlockSegment(item.Handle, lstUndo, lstRedo));
                }
                _lstBaselines[item.Handle] = lstNow;
            }
            // The redo stack is cleared only when a step is recorded. A snapshot with no changes
            // keeps the redo stack, yet SnapshotTaken is raised either way.
            if (lstBlock.Count > 0)
            {
                _lstUndo.Add(lstBlock);
                _lstRedo.Clear();
            }
            raise(SnapshotTaken);
        }

        public void RevertBackward()
        {
            if (CanRevertBackward)
            {
                raise(StartOfUndoProcess);
                revert(_lstUndo, _lstRedo, 1, true);
                raise(RevertedBackward);
                raise(EndOfUndoProcess);
            }
        }

        public void RevertForward()
        {
            if (CanRevertForward)
            {
                raise(StartOfRedoProcess);
                revert(_lstRedo, _lstUndo, 1, false);
                raise(RevertedForward);
                raise(EndOfRedoProcess);
            }
        }

        /// <summary>
        /// Undoes every step in one go; the steps stay redoable.
        /// </summary>
        public void RevertToBeginning()
        {
            if (CanRevertBackward)
            {
                raise(StartOfUndoProcess);
                // All blocks are reverted together. Because the oldest value wins for each key,
                // every monitor returns to its state before the first recorded step.
                revert(_lstUndo, _lstRedo, _lstUndo.Count, true);
                raise(RevertedBackward);
                raise(EndOfUndoProcess);
            }
        }

        public void Save(string KeyPrefix, IBundleAgent Bundle)
        {
            // Layout: the undo stack and then the redo stack, in the format of writeBlocks.
            // Monitors and baselines are not stored.
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                writeBlocks(bw, _lstUndo);
                writeBlocks(bw, _lstRedo);
                bw.Flush();
                Bundle.PutString(KeyPrefix + KEY_BLOCKS, Convert.ToBase64String(ms.ToArray()));
            }
        }

        public void Load(string KeyPrefix, IBundleAgent Bundle)
        {
            // A missing key gives an empty string, so there are zero bytes and both stacks become
            // empty. Either way both stacks are replaced.
            byte[] arrBytes = Convert.FromBase64String(Bundle.GetString(KeyPrefix + KEY_BLOCKS, ""));
            using (BinaryReader br = new BinaryReader(new MemoryStream(arrBytes)))
            {
                _lstUndo = (arrBytes.Length > 0) ? readBlocks(br) : new List<List<CUndoRedoBlockSegment>>();
                _lstRedo = (arrBytes.Length > 0) ? readBlocks(br) : new List<List<CUndoRedoBlockSegment>>();
            }
        }

        #region non public methods

        private void raise(UndoRedoEvent Event)
        {
            // A null event means nobody has subscribed.
            if (Event != null)
            {
                Event(this);
            }
        }

        /// <summary>
        /// A Tuple compares by value, so equal (ID, X, Y, Z) keys meet in the same dictionary
        /// entry.
        /// </summary>
        private static Tuple<int, int, int, int> key(int ID, int X, int Y, int Z)
        {
            return Tuple.Create(ID, X, Y, Z);
        }

        /// <summary>
        /// Example: before holds key (0,1,2,0)=5, and now holds (0,1,2,0)=7 and (0,3,3,0)=1. Redo
        /// gets Change 7 and Add 1, and undo gets Change 5 and Remove. ToDictionary throws on
        /// duplicate keys, and Cast throws on a state that is not a CState.
        /// </summary>
        private static void compare(List<IState> lstBefore, List<IState> lstNow, List<IDelta> lstUndo, List<IDelta> lstRedo)
        {
            var dictBefore = lstBefore.Cast<CState>().ToDictionary(s => key(s.StateID, s.X, s.Y, s.Z));
            var dictNow = lstNow.Cast<CState>().ToDictionary(s => key(s.StateID, s.X, s.Y, s.Z));
            foreach (CState now in dictNow.Values)
            {
                CState before;
                if (dictBefore.TryGetValue(key(now.StateID, now.X, now.Y, now.Z), out before) == false)
                {
                    lstRedo.Add(new CDelta(enDeltaType.Add, now.StateID, now.X, now.Y, now.Z, now.StateValue));
                    lstUndo.Add(new CDelta(enDeltaType.Remove, now.StateID, now.X, now.Y, now.Z, now.StateValue));
                }
                else if (before.StateValue != now.StateValue)
                {
                    lstRedo.Add(new CDelta(enDeltaType.Change, now.StateID, now.X, now.Y, now.Z, now.StateValue));
                    // The undo delta carries the value from before, so applying it restores that
                    // value.
                    lstUndo.Add(new CDelta(enDeltaType.Change, before.StateID, before.X, before.Y, before.Z, before.StateValue));
                }
            }
            foreach (CState before in dictBefore.Values)
            {
                if (dictNow.ContainsKey(key(before.StateID, before.X, before.Y, before.Z)) == false)
                {
                    lstRedo.Add(new CDelta(enDeltaType.Remove, before.StateID, before.X, before.Y, before.Z, before.StateValue));
                    lstUndo.Add(new CDelta(enDeltaType.Add, before.StateID, before.X, before.Y, before.Z, before.StateValue));
                }
            }
        }

        /// <summary>
        /// Moves the last NoOfBlocks blocks from one stack to the other and applies them to the monitors.
        /// Of several blocks the oldest value of each key is the one applied.
        /// </summary>
        private void revert(List<List<CUndoRedoBlockSegment>> lstFrom, List<List<CUndoRedoBlockSegment>> lstTo, int NoOfBlocks, bool bIsUndo)
        {
            // Deltas are grouped by monitor handle and keyed by (ID, X, Y, Z). Blocks are taken
            // newest first, so an older block overwrites a newer one's delta for the same key.
            // Example: steps 1→2 and then 2→3 give undo values 2 and 1, and the value applied is
            // 1.
            var dictDeltas = new Dictionary<int, Dictionary<Tuple<int, int, int, int>, IDelta>>();
            for (int i = 0; i < NoOfBlocks; i++)
            {
                List<CUndoRedoBlockSegment> lstBlock = lstFrom[lstFrom.Count - 1];
                lstFrom.RemoveAt(lstFrom.Count - 1);
                // The newest block is moved first, so when several blocks move, the oldest one
                // ends up on top of the other stack and is the next to be reverted.
                lstTo.Add(lstBlock);
                foreach (CUndoRedoBlockSegment segment in lstBlock)
                {
                    if (dictDeltas.ContainsKey(segment.iHandle) == false)
                    {
                        dictDeltas.Add(segment.iHandle, new Dictionary<Tuple<int, int, int, int>, IDelta>());
                    }
                    foreach (CDelta D in (bIsUndo ? segment.lstUndo : segment.lstRedo))
                    {
                        dictDeltas[segment.iHandle][key(D.DeltaID, D.X, D.Y, D.Z)] = D;
                    }
                }
            }
            foreach (var entry in dictDeltas)
            {
                _lstItems[entry.Key].ApplyDeltas(entry.Value.Values.ToList());
            }
            // The applied values become the new baseline. Without this, the next TakeSnapshot
            // would record the revert as a new step and clear the redo stack.
            Begin();
        }

        private static void writeBlocks(BinaryWriter bw, List<List<CUndoRedoBlockSegment>> lstBlocks)
        {
            // Layout: the block count, then for each block its segment count and its segments.
            bw.Write(lstBlocks.Count);
            foreach (List<CUndoRedoBlockSegment> lstBlock in lstBlocks)
            {
                bw.Write(lstBlock.Count);
                foreach (CUndoRedoBlockSegment segment in lstBlock)
                {
                    segment.Write(bw);
                }
            }
        }

        private static List<List<CUndoRedoBlockSegment>> readBlocks(BinaryReader br)
        {
            List<List<CUndoRedoBlockSegment>> lstBlocks = new List<List<CUndoRedoBlockSegment>>();
            int iNoOfBlocks = br.ReadInt32();
            for (int i = 0; i < iNoOfBlocks; i++)
            {
                List<CUndoRedoBlockSegment> lstBlock = new List<CUndoRedoBlockSegment>();
                int iNoOfSegments = br.ReadInt32();
                for (int j = 0; j < iNoOfSegments; j++)
                {
                    lstBlock.Add(new CUndoRedoBlockSegment(br));
                }
                lstBlocks.Add(lstBlock);
            }
            return lstBlocks;
        }

        #endregion
    }
}
