using System.Collections.Generic;

namespace TorraNex
{
    /// <summary>
    /// Monitors an int matrix (a puzzle board); deltas are written into the same matrix.
    /// </summary>
    public class CMonitorPuzzle : IMonitorItem
    {
        int[,] _matrix;

        public CMonitorPuzzle(string Name, int[,] Matrix)
        {
            this.Name = Name;
            _matrix = Matrix;
        }

        public int Handle { get; set; }
        public string Name { get; private set; }

        public void ApplyDeltas(List<IDelta> Deltas)
        {
            foreach (CDelta D in Deltas)
            {
                _matrix[D.X, D.Y] = D.DeltaValue;
            }
        }

        public List<IState> Save()
        {
            List<IState> lstStates = new List<IState>();
            for (int x = 0; x < _matrix.GetLength(0); x++)
            {
                for (int y = 0; y < _matrix.GetLength(1); y++)
                {
                    lstStates.Add(new CState(x, y, 0, _matrix[x, y]));
                }
            }
            return lstStates;
        }
    }

    /// <summary>
    /// Monitors a bool matrix (the locks); deltas are written into the same matrix.
    /// </summary>
    public class CMonitorBoolMatrix : IMonitorItem
    {
        bool[,] _matrix;

        public CMonitorBoolMatrix(string Name, bool[,] Matrix)
        {
            this.Name = Name;
            _matrix = Matrix;
        }

        public int Handle { get; set; }
        public string Name { get; private set; }

        public void ApplyDeltas(List<IDelta> Deltas)
        {
            foreach (CDelta D in Deltas)
            {
                _matrix[D.X, D.Y] = (D.DeltaValue == 1);
            }
        }

        public List<IState> Save()
        {
            List<IState> lstStates = new List<IState>();
            for (int x = 0; x < _matrix.GetLength(0); x++)
            {
                for (int y = 0; y < _matrix.GetLength(1); y++)
                {
                    lstStates.Add(new CState(x, y, 0, _matrix[x, y] ? 1 : 0));
                }
            }
            return lstStates;
        }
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
                lstStates.Add(new CState(entry.Key, entry.Value));
            }
            return lstStates;
        }
    }
}
