/*
 * Each frame, raycasts all UI under the mouse and sends pointer down, drag, up, click, drop,
 * end-drag and scroll events by hand to every hit object that has a matching handler, not only the
 * topmost one. Button and scroll events use the last non-empty hit list, while enter and exit use
 * the current frame's hits. Drag state is set on press, used while the button is held and cleared
 * on release. Scroll delivery stops at the first handled object whose BlockingRaycastUI does not
 * allow propagation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PassThroughPointerHandler : MonoBehaviour
{
    /// <summary>
    /// Holds the last non-empty raycast hit list, so when the cursor is over nothing, button and
    /// scroll events still go to the objects hit before.
    /// </summary>
    private List<RaycastResult> filteredResults = new List<RaycastResult>();
    
    /// <summary>
    /// Set on press when any hit has a begin-drag handler; gates drag events and the drop and
    /// end-drag step on release.
    /// </summary>
    private bool isDragging = false;
    /// <summary>
    /// Last hit in list order with a begin-drag handler; it keeps getting drag and end-drag even
    /// after the pointer leaves it.
    /// </summary>
    private GameObject draggedObject = null;
    /// <summary>
    /// Topmost object from the previous frame, compared with the new topmost one to send exit and
    /// enter.
    /// </summary>
    private GameObject lastEnteredObject = null;
    /// <summary>
    /// Press position, compared with the release position against the drag threshold.
    /// </summary>
    private Vector2 pressPosition;

    /// <summary>
    /// Lets one more scroll call go out on the frame the wheel stops: delta (0,1) dispatches and is
    /// stored, the next frame (0,0) still dispatches because the stored value is non-zero, and the
    /// frame after sends nothing.
    /// </summary>
    private Vector2 lastScrollDelta;
    
    [Header("Settings")]
    [SerializeField] private bool enableLogging = false;

    private void Update()
    {
        HandlePointerEvents();
    }

    private void HandlePointerEvents()
    {
        // Without an EventSystem nothing can be raycast, so the frame is skipped before any state
        // changes.
        if (EventSystem.current == null)
            return;

        // A fresh event data object each frame carries only position and, when scrolling,
        // scrollDelta; no press or drag fields are filled in.
        PointerEventData pointerData = new PointerEventData(EventSystem.current);
        pointerData.position = Input.mousePosition;
        
        List<RaycastResult> results = new List<RaycastResult>();
        
        // RaycastAll sorts hits topmost first, and the same object can appear more than once when
        // several raycasters hit it.
        EventSystem.current.RaycastAll(pointerData, results);
        
        if (results.Count > 0)
        {
            // A new list is built each frame, so keeping the reference does not alias later
            // results.
            filteredResults = results;
        }

        if (Input.GetMouseButtonDown(0))
        {
            ProcessPointerDown(pointerData, filteredResults);
        }
        
        // GetMouseButton is also true on the press frame, so a drag starting this frame gets its
        // first drag event right after begin-drag.
        if (Input.GetMouseButton(0) && isDragging)
        {
            ProcessDrag(pointerData, filteredResults);
        }
        
        if (Input.GetMouseButtonUp(0))
        {
            ProcessPointerUp(pointerData, filteredResults);
        }
        
        Vector2 scrollDelta = Input.mouseScrollDelta;
        // Scroll is sent while the wheel moves and once more with a zero delta on the frame it
        // stops.
        if (scrollDelta != Vector2.zero || lastScrollDelta != Vector2.zero)
        {
            pointerData.scrollDelta = scrollDelta;
            ProcessScroll(pointerData, filteredResults);
            lastScrollDelta = scrollDelta;
        }

        // Runs every frame after the button and scroll handling, independent of input, on this
        // frame's hits, so leaving every object for empty space sends exit.
        ProcessPointerEnterExit(pointerData, results);
    }

    /// <summary>
    /// Keeps the first result for each GameObject, preserving order, so an object hit by several
    /// raycasters appears once.
    /// </summary>
    private List<RaycastResult> FilterRaycastResults(List<RaycastResult> originalResults)
    {
        List<RaycastResult> filteredResults = new List<RaycastResult>();
        HashSet<GameObject> processedObjects = new HashSet<GameObject>();
        
        foreach (RaycastResult result in originalResults)
        {
            if (!processedObjects.Contains(result.gameObject))
            {
                filteredResults.Add(result);
                processedObjects.Add(result.gameObject);
            }
        }
        
        return filteredResults;
    }

    private void ProcessPointerDown(PointerEventData pointerData, List<RaycastResult> results)
    {
        pressPosition = pointerData.position;
        // For each hit, in list order: pointer down, then begin drag, then initialize potential
        // drag.
        if (results.Count > 0)
        {
            foreach (RaycastResult result in results)
            {
                if (result.gameObject.GetComponent<IPointerDownHandler>() != null)
                {
                    ExecuteEvents.Execute(result.gameObject, pointerData, ExecuteEvents.pointerDownHandler);
                }
                
                if (result.gameObject.GetComponent<IBeginDragHandler>() != null)
                {
                    ExecuteEvents.Execute(result.gameObject, pointerData, ExecuteEvents.beginDragHandler);
                    // Each later hit with a begin-drag handler overwrites draggedObject, so the
                    // last such hit wins.
                    isDragging = true;
                    draggedObject = result.gameObject;
                    
                    if (enableLogging)
                    {
                        Debug.Log($"BeginDrag on: {result.gameObject.name}");
                    }
                }

                if (result.gameObject.GetComponent<IInitializePotentialDragHandler>() != null)
                {
                    ExecuteEvents.Execute(result.gameObject, pointerData, ExecuteEvents.initializePotentialDrag);
                }
            }
        }
    }

    private void ProcessDrag(PointerEventData pointerData, List<RaycastResult> results)
    {
        // The set stops an object that appears several times from being dragged more than once per
        // frame.
        HashSet<GameObject> processedObjects = new HashSet<GameObject>();
        
        foreach (RaycastResult result in results)
        {
            if (!processedObjects.Contains(result.gameObject) && 
                result.gameObject.GetComponent<IDragHandler>() != null)
            {
                ExecuteEvents.Execute(result.gameObject, pointerData, ExecuteEvents.dragHandler);
                processedObjects.Add(result.gameObject);
            }
        }
        
        // The dragged object still gets drag when it is no longer under the pointer.
        if (draggedObject != null && !processedObjects.Contains(draggedObject) &&
            draggedObject.GetComponent<IDragHandler>() != null)
        {
            ExecuteEvents.Execute(draggedObject, pointerData, ExecuteEvents.dragHandler);
        }
    }

    /// <summary>
    /// Click is sent unless a drag is in progress and the pointer has moved past the drag threshold
    /// since the press, so releasing after a drag never counts as a click.
    /// </summary>
    private void ProcessPointerUp(PointerEventData pointerData, List<RaycastResult> results)
    {
        HashSet<GameObject> processedObjects = new HashSet<GameObject>();
        // With a threshold of 10, a press at (100,100) and release at (106,108) gives distance 10,
        // which is not greater than 10, so a click is still sent even after a drag.
        bool moved = Vector2.Distance(pressPosition, pointerData.position) > EventSystem.current.pixelDragThreshold;
        
        foreach (RaycastResult result in results)
        {
            if (!processedObjects.Contains(result.gameObject))
            {
                if (result.gameObject.GetComponent<IPointerUpHandler>() != null)
                {
                    ExecuteEvents.Execute(result.gameObject, pointerData, ExecuteEvents.pointerUpHandler);
                }
                
                if (!(isDragging && moved) && result.gameObject.GetComponent<IPointerClickHandler>() != null)
                {
                    ExecuteEvents.Execute(result.gameObject, pointerData, ExecuteEvents.pointerClickHandler);
                    if (enableLogging)
                    {
                        Debug.Log($"PointerClick on: {result.gameObject.name}");
                    }
                }
                
                // Marked after up and click, so repeated entries for the same object are skipped.
                processedObjects.Add(result.gameObject);
            }
        }

        if (isDragging)
        {
            if (enableLogging)
            {
                Debug.Log($"EndDrag process, results: {results.Count}");
            }
            
            // Pointer-up marked every hit, so the set starts anew: each hit gets one drop.
            processedObjects.Clear();
            foreach (RaycastResult result in results)
            {
                if (!processedObjects.Contains(result.gameObject) && 
                    result.gameObject.GetComponent<IDropHandler>() != null)
                {
                    ExecuteEvents.Execute(result.gameObject, pointerData, ExecuteEvents.dropHandler);
                    if (enableLogging)
                    {
                        Debug.Log($"Drop on: {result.gameObject.name}");
                    }
                    processedObjects.Add(result.gameObject);
                }
            }
            
            // End-drag comes after every drop and reaches the dragged object even when it is not
            // under the pointer.
            if (draggedObject != null && draggedObject.GetComponent<IEndDragHandler>() != null)
            {
                ExecuteEvents.Execute(draggedObject, pointerData, ExecuteEvents.endDragHandler);
                if (enableLogging)
                {
                    Debug.Log($"EndDrag on: {draggedObject.name}");
                }
            }
            
            // Reset so the next press starts a new drag from nothing.
            isDragging = false;
            draggedObject = null;
        }
    }

    private void ProcessScroll(PointerEventData pointerData, List<RaycastResult> results)
    {
        HashSet<GameObject> processedObjects = new HashSet<GameObject>();
        
        foreach (RaycastResult result in results)
        {
            if (!processedObjects.Contains(result.gameObject) && 
                result.gameObject.GetComponent<IScrollHandler>() != null)
            {
                ExecuteEvents.Execute(result.gameObject, pointerData, ExecuteEvents.scrollHandler);
                processedObjects.Add(result.gameObject);
                
                if (enableLogging)
                {
                    Debug.Log($"Scroll on: {result.gameObject.name}, delta: {pointerData.scrollDelta}");
                }
                
                // Checked only on objects that just handled scroll; breaking here keeps scroll
                // from reaching hits further down the list.
                var blockingRaycast = result.gameObject.GetComponent<Code.Gameplay.Dev.BlockingRaycastUI>();
                if (blockingRaycast != null && !blockingRaycast.AllowEventPropagation)
                {
                    break;
                }
            }
        }
    }

    private void ProcessPointerEnterExit(PointerEventData pointerData, List<RaycastResult> results)
    {
        // Results are sorted, so the first entry is the topmost object; an empty list means the
        // pointer is over nothing.
        GameObject topObject = results.Count > 0 ? results[0].gameObject : null;
        
        // Exit goes out before enter, so moving from A to B sends exit to A and then enter to B.
        if (lastEnteredObject != null && lastEnteredObject != topObject)
        {
            // Execute reaches every exit handler component of the object at once.
            if (lastEnteredObject.GetComponent<IPointerExitHandler>() != null)
            {
                ExecuteEvents.Execute(lastEnteredObject, pointerData, ExecuteEvents.pointerExitHandler);
                if (enableLogging)
                {
                    Debug.Log($"PointerExit on: {lastEnteredObject.name}");
                }
            }
        }

        if (topObject != null && topObject != lastEnteredObject)
        {
            if (topObject.GetComponent<IPointerEnterHandler>() != null)
            {
                ExecuteEvents.Execute(topObject, pointerData, ExecuteEvents.pointerEnterHandler);
                if (enableLogging)
                {
                    Debug.Log($"PointerEnter on: {topObject.name}");
                }
            }
        }

        // Stored even when null, so coming back from empty space sends enter again.
        lastEnteredObject = topObject;
    }
}
