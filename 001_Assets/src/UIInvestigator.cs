/*
 * A Unity component that starts sampling when Left Control is pressed while Left Shift is held,
 * and stops on the next such press. While sampling, it counts each frame how often each UI element
 * appears in the canvas layout and graphic rebuild queues. On stop, it sorts the counts by
 * hierarchy path and writes a report to investigator.txt and to the log. The queues are private
 * fields of CanvasUpdateRegistry, so they are read through reflection. The file writer lives from
 * OnEnable to OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System;
using UnityEngine.UI;
using System.IO;

public class UIInvestigator : MonoBehaviour {
    /// <summary>
    /// One report row, counting the queue entries seen for this path over the sampled frames;
    /// elements with the same path share a row.
    /// </summary>
    private class PathReference {
        public string path;
        public int layoutReferences;
        public int drawReferences;
    }

    StreamWriter file;
    bool running;
    int totalFrames;
    /// <summary>
    /// Holds the same objects as pathDict: the list sets the report order after sorting, and the
    /// dictionary gives lookup by path.
    /// </summary>
    List<PathReference> pathRefs = new List<PathReference>();
    Dictionary<string, PathReference> pathDict = new Dictionary<string, PathReference>();

	void Start () {
        
	}

    void OnEnable() {
        // The relative name resolves against the working directory, and each enable replaces the
        // file's contents.
        file = new StreamWriter ("investigator.txt");
    }

    void OnDisable() {
        file.Dispose ();
    }

    /// <summary>
    /// Prepends each parent's name, e.g. Button under Panel under Canvas gives
    /// "Canvas/Panel/Button"; siblings with the same name merge.
    /// </summary>
    string GetGameObjectPath(Transform transform) {
        var path = transform.name;
        while (transform.parent != null) {
            transform = transform.parent;
            path = transform.name + "/" + path;
        }

        return path;
    }

    void LateUpdate () {
        if (Input.GetKeyDown(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift)) {
            if (!running) {
                running = true;
                // Resetting here makes each report cover only its own session.
                totalFrames = 0;
                pathRefs.Clear();
                pathDict.Clear();

                file.WriteLine("Starting layout rebuild thing");
                Debug.Log("Starting layout rebuild thing");
            } else {
                // printing out
                running = false;

                var report = string.Format("Layout rebuild report, Total frames: {0}\n\n", totalFrames);

                // Alphabetical order puts elements of one hierarchy branch next to each other.
                pathRefs.Sort(
                    delegate(PathReference a, PathReference b) {
                        return string.Compare(a.path, b.path);
                    }
                );

                foreach (var pathRef in pathRefs) {
                    report += string.Format("Layouts: {0} Draws:{1} - {2}\n", pathRef.layoutReferences, pathRef.drawReferences, pathRef.path);
                }

                file.WriteLine(report);
                Debug.Log(report);
            }
        }

        if (!running) {
            return;
        }

        // The starting frame counts too, since sampling continues below in that same frame.
        totalFrames++;

        var layoutBindingFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
        var layoutQueueField = typeof(CanvasUpdateRegistry).GetField("m_LayoutRebuildQueue", layoutBindingFlags);
        var layoutQueue = layoutQueueField.GetValue(CanvasUpdateRegistry.instance);
        // The queue object keeps its entries in an inner list, which is read by field name as
        // well.
        var layoutQueueListField = layoutQueue.GetType().GetField("m_List", layoutBindingFlags);
        var layoutQueueList = layoutQueueListField.GetValue(layoutQueue) as List<ICanvasElement>;

        foreach (var element in layoutQueueList) {
            // get name
            var path = GetGameObjectPath(element.transform);

            MaybeInitPath(path);

            // Adds one per queue entry this frame.
            pathDict[path].layoutReferences++;
        }

        var graphicBindingFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
        var graphicQueueField = typeof(CanvasUpdateRegistry).GetField("m_GraphicRebuildQueue", graphicBindingFlags);
        var graphicQueue = graphicQueueField.GetValue(CanvasUpdateRegistry.instance);
        var graphicQueueListField = graphicQueue.GetType().GetField("m_List", graphicBindingFlags);
        var graphicQueueList = graphicQueueListField.GetValue(graphicQueue) as List<ICanvasElement>;

        foreach (var element in graphicQueueList) {
            // get name
            var path = GetGameObjectPath(element.transform);

            MaybeInitPath(path);

            pathDict[path].drawReferences++;
        }
    }

    /// <summary>
    /// Adds a zeroed entry to both collections on first sight of a path, keeping them in step.
    /// </summary>
    private void MaybeInitPath(string path) {
        if (!pathDict.ContainsKey(path)) {
            var newPath = new PathReference ();
            newPath.layoutReferences = 0;
            newPath.drawReferences = 0;
            newPath.path = path;

            pathRefs.Add (newPath);
            pathDict [path] = newPath;
        }
    }
}
