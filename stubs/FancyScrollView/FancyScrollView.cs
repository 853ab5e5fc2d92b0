// Stand-in for FancyScrollView (the library part): a scroll view that lays its cells out by a scroll position, and the controller that moves it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FancyScrollView
{
    public abstract class FancyScrollViewCell<TItemData, TContext> : MonoBehaviour where TContext : class
    {
        public int DataIndex { get; set; } = -1;
        protected TContext Context { get; private set; }
        public virtual void SetContext(TContext context) => Context = context;
        public virtual void SetVisible(bool visible) => gameObject.SetActive(visible);
        public virtual void UpdateContent(TItemData itemData) { }
        public virtual void UpdatePosition(float position) { }
    }

    public abstract class FancyScrollView<TItemData, TContext> : MonoBehaviour where TContext : class
    {
        public float cellInterval = 0.2f;
        public float cellOffset = 0.5f;
        public bool loop;
        public GameObject cellBase;
        public Transform cellContainer;
        protected readonly List<FancyScrollViewCell<TItemData, TContext>> cells = new List<FancyScrollViewCell<TItemData, TContext>>();
        protected List<TItemData> cellData = new List<TItemData>();
        protected TContext context;
        protected float currentPosition;

        protected void SetContext(TContext context)
        {
            this.context = context;
            foreach (var cell in cells) cell.SetContext(context);
        }

        protected void UpdateContents() => Layout(currentPosition, true);
        protected void UpdatePosition(float position) => Layout(position, false);

        void Layout(float position, bool refresh)
        {
            currentPosition = position;
            if (cellInterval <= 0f) return;
            float p = position - cellOffset / cellInterval;
            int firstIndex = (int)Math.Ceiling(p);
            float firstPosition = (firstIndex - p) * cellInterval;
            int count = (int)Math.Ceiling((1f - firstPosition) / cellInterval);
            AddCells(count);
            int n = cellData.Count;
            for (int i = 0; i < cells.Count; i++)
            {
                int index = firstIndex + i;
                var cell = cells[(index % cells.Count + cells.Count) % cells.Count];
                if (loop && n > 0) index = (index % n + n) % n;
                float cellPosition = firstPosition + i * cellInterval;
                if (i >= count || (loop && i >= n) || index < 0 || index >= n || cellPosition > 1f) { cell.SetVisible(false); cell.DataIndex = -1; continue; }
                if (refresh || cell.DataIndex != index)
                {
                    cell.DataIndex = index;
                    cell.SetVisible(true);
                    cell.UpdateContent(cellData[index]);
                }
                cell.UpdatePosition(cellPosition);
            }
        }

        void AddCells(int count)
        {
            while (cells.Count < count && cellBase != null)
            {
                var cell = Instantiate(cellBase, cellContainer != null ? cellContainer : transform).GetComponent<FancyScrollViewCell<TItemData, TContext>>();
                if (cell == null) return;
                cell.SetContext(context);
                cell.SetVisible(false);
                cells.Add(cell);
            }
        }
    }

    /// <summary>
    /// This stub takes no drag or scroll input, so scrollSensitivity has no effect and the position
    /// moves only through UpdatePosition, JumpTo, ScrollTo and QuickScroll; the library's
    /// controller handles drag events itself and applies elastic pull-back.
    /// </summary>
    public class ScrollPositionController : MonoBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public MovementType movementType = MovementType.Elastic;
        public float scrollSensitivity = 1f;
        public int dataCount;

        float currentPosition, fromPosition, toPosition, duration, elapsed;
        bool autoScrolling;
        int targetIndex;
        Action<float> onUpdatePosition;
        Action<int> onItemSelected;
        public float currentScrollPosition => currentPosition;
        public void OnUpdatePosition(Action<float> callback) => onUpdatePosition = callback;
        public void OnItemSelected(Action<int> callback) => onItemSelected = callback;
        public void SetDataCount(int count) => dataCount = count;

        int Wrap(int index) => dataCount > 0 ? (index % dataCount + dataCount) % dataCount : 0;

        public void SetScrollSensitivity(float sensitivity) => scrollSensitivity = sensitivity;
        public void QuickScroll(int index) => ScrollTo(index, 0.2f);

        public void UpdatePosition(float position)
        {
            currentPosition = position;
            onUpdatePosition?.Invoke(position);
        }

        public void JumpTo(int index)
        {
            autoScrolling = false;
            UpdatePosition(index);
            onItemSelected?.Invoke(Wrap(index));
        }

        public void ScrollTo(int index, float seconds)
        {
            float target = index;
            if (movementType == MovementType.Unrestricted && dataCount > 0)
            {
                float delta = ((index - currentPosition) % dataCount + dataCount) % dataCount;
                if (delta > dataCount * 0.5f) delta -= dataCount;
                target = currentPosition + delta;
            }
            else if (dataCount > 0) target = Math.Clamp(index, 0, dataCount - 1);
            targetIndex = Wrap((int)Math.Round(target));
            if (seconds <= 0f) { JumpTo((int)Math.Round(target)); return; }
            fromPosition = currentPosition;
            toPosition = target;
            duration = seconds;
            elapsed = 0f;
            autoScrolling = true;
        }

        void Update()
        {
            if (!autoScrolling) return;
            elapsed += Time.unscaledDeltaTime;
            float t = Math.Min(1f, elapsed / duration);
            float eased = 1f - (1f - t) * (1f - t) * (1f - t);
            UpdatePosition(fromPosition + (toPosition - fromPosition) * eased);
            if (t < 1f) return;
            autoScrolling = false;
            onItemSelected?.Invoke(targetIndex);
        }
    }
}
