/*
 * Keeps one focused item in a scrolling store list, moves the focus with the previous and next
 * buttons, and springs the draggable panel so the focused item is centred. OnEnable subscribes to
 * the static StoreItemTable.OnElementsLoaded and StoreListItem.OnItemFocus events, and OnDisable
 * unsubscribes from them. Loading a list focuses index 0. Focus changes from an item, a button or
 * the end of centring all go through DoSpringPanel and UpdateArrows. currentIndex and
 * currentSpringToTarget are shared between these paths: the second one blocks a new spring toward
 * the item already being sprung to, and is cleared when the spring ends or the component is
 * disabled.
 */
using System.Collections.Generic;
using Random = UnityEngine.Random;

using UnityEngine;

namespace PRINORIA.Store
{
    public class ListControls : MonoBehaviour
    {
        /// <summary>
        /// Index into storeItems of the focused item; it is set back to 0 whenever a new list
        /// loads.
        /// </summary>
        private int currentIndex;

        private bool isFirstDisabled;

        private List<StoreListItem> storeItems;

        public UIButton previousButton;
        public UIButton nextButton;

        /// <summary>
        /// Fetched in OnEnable from this GameObject. DoSpringPanel and OnCenterChildFinished read
        /// its panel, scale and momentum with no null check, so the component must be present.
        /// </summary>
        private UIDraggablePanel mDrag;

        public UICenterOnChild centerChild;

        /// <summary>
        /// The item the running spring moves toward; null when no spring is active.
        /// </summary>
        private StoreListItem currentSpringToTarget;

        public float springStrength = 10f;

        private void OnEnable()
        {
            StoreItemTable.OnElementsLoaded += OnElementsLoaded;
            StoreListItem.OnItemFocus += OnItemFocus;
            this.mDrag = this.GetComponent<UIDraggablePanel>();
            // GetComponentInChildren also searches this object, and its result replaces any value
            // set in the inspector, which can be null.
            this.centerChild = this.GetComponentInChildren<UICenterOnChild>();
            if(this.centerChild != null)
            {
                this.centerChild.onFinished = OnCenterChildFinished;
            }
        }
        
        private void OnDisable()
        {
            StoreItemTable.OnElementsLoaded -= OnElementsLoaded;
            StoreListItem.OnItemFocus -= OnItemFocus;
            // Clearing the target means a spring toward the same item is not skipped after the
            // component is enabled again.
            currentSpringToTarget = null;
        }

        private void OnElementsLoaded(List<StoreListItem> items)
        {
            this.storeItems = items;
            this.currentIndex = 0;
            this.ForceFocusSelect(0);
        }

        private void OnItemFocus(int inIndex, StoreListItem inItem)
        {
            // Only the upper bound is checked. The old item is unfocused before the index changes,
            // and this handler does not call Focus on the new item.
            if (this.storeItems != null && this.storeItems.Count > inIndex)
            {
                this.storeItems[this.currentIndex].UnFocus();
                this.currentIndex = inIndex;
                this.DoSpringPanel(this.currentIndex);
                this.UpdateArrows();
            }
        }
        
        public void OnButtonPreviousPress()
        {
            if (this.storeItems != null)
            {
                if (this.currentIndex > 0)
                {
                    this.storeItems[this.currentIndex].UnFocus();
                    this.currentIndex--;
                    this.FocusOnElement(this.currentIndex);
                }
            }
        }
        
        public void OnButtonNextPress()
        {
            // With one item, Next does nothing, because index 0 is already the last index.
            if (this.storeItems != null && this.storeItems.Count != 1)
            {
                if (this.currentIndex < this.storeItems.Count - 1)
                {
                    this.storeItems[this.currentIndex].UnFocus();
                    this.currentIndex++;
                    this.FocusOnElement(this.currentIndex);
                }
            }
        }

        /// <summary>
        /// Index 0 always disables Previous and enables Next, and this branch wins even for a
        /// one-item list. For a count of 3: index 0 gives (off, on), index 2 gives (on, off), and
        /// index 1 gives (on, on).
        /// </summary>
        private void UpdateArrows()
        {
            bool enablePrevious;
            bool enableNext = false;

            if (this.currentIndex == 0)
            {
                enablePrevious = false;
                enableNext = true;
            }
            else if (this.currentIndex == this.storeItems.Count - 1)
            {
                enablePrevious = true;
                enableNext = false;
            }
            else
            {
                enablePrevious = enableNext = true;
            }

            if (previousButton != null)
            {
                previousButton.isEnabled = enablePrevious;
            }

            if (nextButton != null)
            {
                nextButton.isEnabled = enableNext;
            }
        }

        /// <summary>
        /// Works out where the panel is heading, stops its momentum, and focuses the item nearest
        /// that point. If the list is null or empty, mindex stays 0 and FocusOnElement does
        /// nothing.
        /// </summary>
        private void OnCenterChildFinished()
        {
            StoreListItem item = null;
            var sp = this.mDrag.panel.clipRange;
            Transform mTrans = this.mDrag.panel.cachedTransform;
            Vector3 pickingPoint = mTrans.localPosition;
            // clipRange x and y are the centre of the clipped area in panel-local space. Adding
            // them to the panel position and transforming through the parent gives the world-space
            // centre.
            pickingPoint.x += sp.x;
            pickingPoint.y += sp.y;
            pickingPoint = mTrans.parent.TransformPoint(pickingPoint);
            // Shifts the centre by the remaining momentum scaled by momentumAmount × 0.1. For
            // example, momentum (2,0,0) with momentumAmount 35 moves it by (−7,0,0).
            Vector3 futurePos = pickingPoint - this.mDrag.currentMomentum * (this.mDrag.momentumAmount * 0.1f);
            this.mDrag.currentMomentum = Vector3.zero;

            float min = float.MaxValue;
            int mindex = 0;
            Transform ct = this.transform;
            if (this.storeItems != null && this.storeItems.Count > 0)
            {
                for (int i = 0; i < this.storeItems.Count; i++)
                {
                    item = this.storeItems[i];
                    // Squared distance gives the same ordering as true distance without a square
                    // root.
                    float sqrDist = Vector3.SqrMagnitude(item.transform.position - futurePos);
                    if (sqrDist < min)
                    {
                        min = sqrDist;
                        mindex = i;
                    }
                }
            }

            this.FocusOnElement(mindex);
        }

        /// <summary>
        /// Only focuses, springs and refreshes the arrows. The button handlers set currentIndex
        /// before calling it.
        /// </summary>
        private void FocusOnElement(int index)
        {
            if (this.storeItems != null && this.storeItems.Count > index)
            {
                this.storeItems[index].Focus();
                this.DoSpringPanel(index);
                this.UpdateArrows();
            }
        }

        /// <summary>
        /// Unlike FocusOnElement, this has no null check on storeItems. It springs and updates the
        /// arrows even when the index is out of range, in which case DoSpringPanel ignores it.
        /// </summary>
        private void ForceFocusSelect(int index)
        {
            if (this.storeItems.Count > index)
            {
                this.storeItems[index].Focus();
            }
            this.DoSpringPanel(index);
            this.UpdateArrows();
        }

        /// <summary>
        /// Force the scroll view to become centered on the specified transform.
        /// </summary>
        private void DoSpringPanel(int index)
        {
            // Finds the offset between the item and the panel centre in panel-local space, then
            // springs the panel's local position back by that offset. For example, an item at x
            // 300 with the centre at x 100 gives offset 200, so the panel moves 200 to the left.
            if (this.storeItems != null && this.storeItems.Count > index)
            {
                // Skips the call when a spring toward this same item is already running.
                if (this.currentSpringToTarget == null || this.currentSpringToTarget != this.storeItems[index])
                {
                    var sp = this.mDrag.panel.clipRange;
                    var mTrans = this.mDrag.panel.cachedTransform;
                    var pickingPoint = mTrans.localPosition;
                    pickingPoint.x += sp.x;
                    pickingPoint.y += sp.y;
                    pickingPoint = mTrans.parent.TransformPoint(pickingPoint);
                    var cp = mTrans.InverseTransformPoint(this.storeItems[index].transform.position);
                    var cc = mTrans.InverseTransformPoint(pickingPoint);
                    var offset = cp - cc;
                    // An axis with drag scale 0 cannot scroll, so the offset on that axis is
                    // zeroed.
                    if (this.mDrag.scale.x == 0f) offset.x = 0f;
                    if (this.mDrag.scale.y == 0f) offset.y = 0f;
                    if (this.mDrag.scale.z == 0f) offset.z = 0f;
                    this.currentSpringToTarget = this.storeItems[index];
                    var sp2 = SpringPanel.Begin(this.mDrag.gameObject, mTrans.localPosition - offset,
                                                this.springStrength);
                    sp2.onFinished = OnSpringPanelFinished;
                }
            }
        }

        private void OnSpringPanelFinished()
        {
            this.currentSpringToTarget = null;
        }
    }
}
