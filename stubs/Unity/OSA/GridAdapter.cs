// Stand-in for the bought OSA grid package: binding a list makes one cell per item from the
// grid's cell prefab (a GameObject the scene gives), calls CollectViews once per new cell, then
// OnCellViewsHolderCreated, then UpdateCellViewsHolder with ItemIndex set. Every item gets a cell;
// nothing is virtualised.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Com.TheFallenGames.OSA.Core;

namespace Com.TheFallenGames.OSA.Core
{
    /// <summary>
    /// What a data helper tells its grid: the list now holds this many items.
    /// </summary>
    public interface IGridAdapter
    {
        void ItemsChanged(int count);
    }
}

namespace Com.TheFallenGames.OSA.CustomAdapters.GridView
{
    public class GridParams
    {
        public GameObject CellPrefab;
    }

    public class CellViewsHolder
    {
        public RectTransform views;

        public int ItemIndex;

        public virtual void CollectViews()
        {
        }
    }

    public class CellGroupViewsHolder<TCellVH> where TCellVH : CellViewsHolder
    {
        public List<TCellVH> ContainingCellViewsHolders = new List<TCellVH>();
    }

    public abstract class GridAdapter<TParams, TCellVH> : MonoBehaviour, IGridAdapter
        where TParams : GridParams, new()
        where TCellVH : CellViewsHolder, new()
    {
        public TParams Parameters = new TParams();

        private readonly List<TCellVH> cells = new List<TCellVH>();

        protected virtual void Start()
        {
        }

        protected abstract void UpdateCellViewsHolder(TCellVH viewsHolder);

        protected virtual void OnCellViewsHolderCreated(TCellVH viewsHolder, CellGroupViewsHolder<TCellVH> cellGroup)
        {
        }

        public void ItemsChanged(int count)
        {
            while (cells.Count > count)
            {
                Destroy(cells[cells.Count - 1].views.gameObject);
                cells.RemoveAt(cells.Count - 1);
            }
            while (cells.Count < count)
            {
                var cell = Instantiate(Parameters.CellPrefab, transform);
                cell.name = Parameters.CellPrefab.name + cells.Count;
                cell.SetActive(true);
                var vh = new TCellVH { views = (RectTransform)cell.transform, ItemIndex = cells.Count };
                cells.Add(vh);
                vh.CollectViews();
                var group = new CellGroupViewsHolder<TCellVH>();
                group.ContainingCellViewsHolders.Add(vh);
                OnCellViewsHolderCreated(vh, group);
            }
            for (int i = 0; i < cells.Count; i++)
            {
                cells[i].ItemIndex = i;
                UpdateCellViewsHolder(cells[i]);
            }
        }
    }
}

namespace Com.TheFallenGames.OSA.DataHelpers
{
    /// <summary>
    /// The list behind a grid; the grid follows it when told the list changed.
    /// </summary>
    public class SimpleDataHelper<T> : IEnumerable<T>
    {
        private readonly IGridAdapter adapter;

        public SimpleDataHelper(IGridAdapter adapter, bool enableChangeStack = false)
        {
            this.adapter = adapter;
        }

        public List<T> List { get; } = new List<T>();

        public int Count => List.Count;

        public T this[int index] => List[index];

        public void NotifyListChangedExternally(bool refreshVisible = true) => adapter.ItemsChanged(List.Count);

        public IEnumerator<T> GetEnumerator() => List.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => List.GetEnumerator();
    }
}

namespace frame8.Logic.Misc.Other.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// The component of type T on the child at the path, or null.
        /// </summary>
        public static T GetComponentAtPath<T>(this Transform transform, string path, out T component) where T : Component
        {
            var child = transform.Find(path);
            component = child == null ? null : child.GetComponent<T>();
            return component;
        }
    }
}
