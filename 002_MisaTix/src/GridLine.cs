/*
 * Lays out 15 labels along one grid line and can thin them out. BuildLine spawns the labels at
 * every fifth cell, along X or down negative Y, all showing the same text. SetViewDetailLevel then
 * either restores that full layout or, for Half, keeps every other label on even-numbered lines
 * and hides odd-numbered lines entirely. The line number stored by BuildLine decides that parity,
 * so BuildLine must run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridLine : MonoBehaviour
{
    public enum LineAxis { X, Y };
    public enum ViewDetail { Full, Half };

    public GameObject prefText;
    public LineRenderer lineRenderer;
    public LineAxis axis;
    public float cellSizeFactor;
    public List<TextMesh> text;

    [SerializeField]
    public int _lineNumber;

    /// <summary>
    /// Applies to every label built so far.
    /// </summary>
    public float characterSize
    {
        set
        {
            foreach (TextMesh mesh in text)
            {
                mesh.characterSize = value;
            }
        }
    }

    public float lineWidth
    {
        set
        {
            // Width is set only while the renderer is enabled; otherwise the value is dropped.
            if (lineRenderer.enabled)
            {
                lineRenderer.SetWidth(value, value);
            }
        }
    }

    [ContextMenu("BuildLine")]
    public void BuildLine(int lineNumber, string label)
    {
        _lineNumber = lineNumber;

        text.Clear();

        switch (axis)
        {
            case LineAxis.X:
                for (int i = 1; i < 16; i++)
                {
                    GameObject obj = NGUITools.AddChild(gameObject, prefText);
                    // Names run 5, 10 and so on up to 75.
                    obj.name = string.Format("{0}", i*5);

                    TextMesh mesh = obj.GetComponent<TextMesh>();
                    mesh.text = label;

                    // Label i sits at cellSizeFactor × (5i − 1) minus 2.5 cells. With a factor of
                    // 2, i = 1 gives 8 − 5 = 3 and i = 2 gives 18 − 5 = 13, so labels are 5 cells
                    // apart.
                    float local = cellSizeFactor * (5 * i - 1);
                    obj.transform.localPosition = new Vector3(local - (cellSizeFactor * 2.5f), 0, 0);

                    text.Add(mesh);
                }
                break;
            case LineAxis.Y:
                for (int i = 1; i < 16; i++)
                {
                    GameObject obj = NGUITools.AddChild(gameObject, prefText);
                    obj.name = string.Format("{0}", i*5);

                    TextMesh mesh = obj.GetComponent<TextMesh>();
                    mesh.text = label;

                    float local = cellSizeFactor * (5 * i - 1);
                    obj.transform.localPosition = new Vector3(0, -(local - (cellSizeFactor * 2.5f)), 0);

                    text.Add(mesh);
                }
                break;
        }
    }

    public void SetViewDetailLevel(ViewDetail targetLevel)
    {
        switch (targetLevel)
        {
            case ViewDetail.Full:
                ShowFull();
                break;

            case ViewDetail.Half:
                ShowHalf();
                break;
        }
    }

    private void ShowFull()
    {
        // Reactivates the line and re-enables any labels a Half view hid, then puts each label
        // back where BuildLine placed it; index i here matches BuildLine's i + 1.
        gameObject.SetActive(true);
        for (int i = 0; i < text.Count; i++)
        {
            float pos = cellSizeFactor * ((i + 1) * 5 - 1);
            text[i].GetComponent<Renderer>().enabled = true;
            switch (axis)
            {
                case LineAxis.X:
                    text[i].transform.localPosition = new Vector3(pos - (cellSizeFactor * 2.5f), 0, 0);
                    break;
                case LineAxis.Y:
                    text[i].transform.localPosition = new Vector3(0, -(pos - (cellSizeFactor * 2.5f)), 0);
                    break;
                default:
                    break;
            }
        }
    }

    private void ShowHalf()
    {
        // Even lines keep labels 0, 2, 4 and so on, moved half a cell past their base point
        // instead of 2.5 cells before it. With a factor of 2, label 0 goes to 8 + 1 = 9 instead of
        // 3.
        if (_lineNumber % 2 == 0)
        {
            for (int i = 0; i < text.Count; i++)
            {
                if (i % 2 == 0)
                {
                    float pos = cellSizeFactor * ((i + 1) * 5 - 1);
                    switch (axis)
                    {
                        case LineAxis.X:
                            text[i].transform.localPosition = new Vector3(pos + (cellSizeFactor * 0.5f), 0, 0);
                            break;
                        case LineAxis.Y:
                            text[i].transform.localPosition = new Vector3(0, -(pos + (cellSizeFactor * 0.5f)), 0);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    text[i].GetComponent<Renderer>().enabled = false;
                }
            }
        }
        else
        {
            // Odd lines are hidden entirely.
            gameObject.SetActive(false);
        }
    }
}
