/*
 * Keeps a TextMesh and an optional child TextMesh showing the same string: the main mesh gets it
 * with markup, the child with tags stripped. Missing parts are found lazily on first use of text,
 * or in Start. wrapText breaks a string into lines of up to 28 characters, where word lengths
 * allow, before storing it through text.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;


[RequireComponent(typeof(TextMesh))]
public class MooSubText : MonoBehaviour {

    public TextMesh mainMesh;
    public TextMesh subMesh;
    public GameObject backPanel;
    string _text;

	public string text
    {
        get 
        {
            if (mainMesh == null)
            {
                findSubParts();
            }
			// A cached non-empty string wins; otherwise the main mesh's own text is returned, so
			// text set in the editor shows through.
			if (_text != null && _text != string.Empty)
				return _text;

            if(mainMesh != null)
                return mainMesh.text;

            return "not initialised";
        }
        set
        {
            if (mainMesh == null)
            {
                findSubParts();
            }
			_text = value;
            if (mainMesh)
            {
                mainMesh.text = _text;
            }
            if (subMesh)
            {
                // The non-greedy pattern removes each tag on its own: "<b>5</b> left" becomes "5
                // left".
                subMesh.text = Regex.Replace(_text, "<.*?>", string.Empty);
            }

            if (backPanel && subMesh)
            {
                backPanel.renderer.bounds.Encapsulate(subMesh.renderer.bounds);
            }
        }
    }
    /// <summary>
    /// Takes your text and formats it into lines.  (Very!) naively, it will just spit out lines less than the specified length.
    /// </summary>
    /// <value>The wrap text.</value>
    public string wrapText
    {
        get
        {
            return text;
        }
        set
        {
            text = ResolveTextSize(value, 28);
        }
    }
    private string ResolveTextSize(string input, int lineLength)
    {
        // Split string by " " 
        string[] words = input.Split(" "[0]);
        string result = string.Empty;
        string currentLine = string.Empty;

        foreach (string s in words)
        {
            // Each word is tried after a space; if that passes lineLength, the current line is
            // closed and the word starts the next one.
            string longerLine = currentLine + " " + s;
            // If adding the new word to the current line would be too long,
            // then put the word on a new line
            if (longerLine.Length > lineLength)
            {
                result = result + currentLine + "\n";
                currentLine = s;
            }
            else
            {
                currentLine = longerLine;
            }
        }

        result += currentLine;
        // The first line always starts with a space from the empty starting line, and Substring
        // drops it: "a bb" builds " a", then " a bb", and returns "a bb". If the first word alone
        // is too long, result starts with a newline instead, and that is what gets dropped.
        return result.Substring(1, result.Length - 1);
    }

    void findSubParts()
    {
        if (mainMesh == null)
        {
            mainMesh = GetComponent<TextMesh>();
        }
        if (subMesh == null)
        {
            foreach (Transform t in transform)
            {
                // The last child carrying a TextMesh becomes subMesh.
                TextMesh m = t.GetComponent<TextMesh>();
                if (m != null)
                {
                    subMesh = m;
                }
            }
        }
        if (backPanel == null)
        {
            foreach (Transform t in transform)
            {

                if (t.name.ToLower() == "backpanel")
                {
                    backPanel = t.gameObject;
                }
            }
        }
    }

	// Use this for initialization
	void Start () {
        findSubParts();
        
	}
}
