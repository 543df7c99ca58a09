/*
 * Lets the undo/redo recorder watch a board-like matrix and a dictionary of counts per image id.
 * Both kinds hold a reference to the caller's collection: Save reads it into keyed states, and
 * ApplyDeltas writes undone or redone values straight back into it, so the caller sees the change.
 * The subclasses only convert each cell value to an int and back.
 */
using System.Collections.Generic;

namespace TorraNex
{
    /// <summary>
    /// Monitors a matrix (a puzzle board, the locks) as int values; deltas are written into the same matrix.
    /// </summary>
    public abstract class CMonitorMatrix<T> : IMonitorItem
    {
        /// <summary>
        /// This is the caller's own array, not a copy, so writes made here change the caller's
        /// board.
        /// </summary>
        T[,] _matrix;

        protected CMonitorMatrix(string Name, T[,] Matrix)
        {
            this.Name = Name;
            _matrix = Matrix;
        }

        public int Handle { get; set; }
        public string Name { get; private set; }

        protected abstract int toValue(T Value);
        protected abstract T fromValue(int Value);

        /// <summary>
        /// Only the value is written, whatever the delta type. That is enough because the array's
        /// size is fixed: Save always yields the same cells, so compare can only produce Change
        /// deltas.
        /// </summary>
        public void ApplyDeltas(List<IDelta> Deltas)
        {
            foreach (CDelta D in Deltas)
            {
                _matrix[D.X, D.Y] = fromValue(D.DeltaValue);
            }
        }

        public List<IState> Save()
        {
            List<IState> lstStates = new List<IState>();
            for (int x = 0; x < _matrix.GetLength(0); x++)
            {
                for (int y = 0; y < _matrix.GetLength(1); y++)
                {
                    // A cell's key is X and Y, with StateID and Z always 0.
                    lstStates.Add(new CState(x, y, 0, toValue(_matrix[x, y])));
                }
            }
            return lstStates;
        }
    }

    public class CMonitorPuzzle : CMonitorMatrix<int>
    {
        public CMonitorPuzzle(string Name, int[,] Matrix) : base(Name, Matrix) { }
        protected override int toValue(int Value) { return Value; }
        protected override int fromValue(int Value) { return Value; }
    }

    public class CMonitorBoolMatrix : CMonitorMatrix<bool>
    {
        public CMonitorBoolMatrix(string Name, bool[,] Matrix) : base(Name, Matrix) { }
        protected override int toValue(bool Value) { return Value ? 1 : 0; }
        /// <summary>
        /// Any value other than 1 reads as false.
        /// </summary>
        protected override bool fromValue(int Value) { return Value == 1; }
    }

    /// <summary>
    /// Monitors a count per image id; deltas are written into the same dictionary.
    /// </summary>
    public class CMonitorDictImageIdCount : IMonitorItem
    {
        Dictionary<int, int> _dict;

        public CMonitorDictImageIdCount(string Name, Dictionary<int, int> Dict)
        {
            this.Name = Name;
            _dict = Dict;
        }

        public int Handle { get; set; }
        public string Name { get; private set; }

        public void ApplyDeltas(List<IDelta> Deltas)
        {
            foreach (CDelta D in Deltas)
            {
                if (D.DeltaType == enDeltaType.Remove)
                {
                    // A Remove delta deletes the key, while Add and Change set its count. Undoing
                    // the addition of an image id therefore removes the id from the dictionary
                    // again.
                    _dict.Remove(D.DeltaID);
                }
                else
                {
                    _dict[D.DeltaID] = D.DeltaValue;
                }
            }
        }

        public List<IState> Save()
        {
            List<IState> lstStates = new List<IState>();
            foreach (KeyValuePair<int, int> entry in _dict)
            {
                // The key is the image id, with X, Y and Z at 0.
                lstStates.Add(new CState(entry.Key, entry.Value));
            }
            return lstStates;
        }
    }
}
