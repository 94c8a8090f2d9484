/*
 * Moves a keyboard selection between the active child BoxColliders of this object. Start gathers
 * the colliders and, for each, links the nearest other collider straight left, right, above and
 * below it. It then selects the first one and reads node positions from an XML resource, which it
 * only logs. Update follows the link for a pressed arrow key and tells the old and new colliders
 * through OnSelect. CreateXML writes the current positions to a file, and the gizmo draws each
 * collider's box in the editor.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class NavigationGraph : MonoBehaviour
{
    /// <summary>
    /// E_STAY stands for no arrow key this frame.
    /// </summary>
    private enum EDirection
    {
        E_LEFT = 0,
        E_RIGHT = 1,
        E_TOP = 2,
        E_BOT = 3,
        E_STAY = 4,
    }

    /// <summary>
    /// The key pairs a button with a direction; the nearest neighbour that way is kept.
    /// </summary>
    private Dictionary<KeyValuePair<BoxCollider, EDirection>, BoxCollider> directions;
    /// <summary>
    /// Filled in Start before any linking, since AllDirection walks this array.
    /// </summary>
    private BoxCollider[] buttons;
    private BoxCollider _selected;

    // Use this for initialization
    private void Start()
    {
        // Inactive children are left out; a collider on this object itself is included too.
        buttons = gameObject.GetComponentsInChildren<BoxCollider>(false);
        directions = new Dictionary<KeyValuePair<BoxCollider, EDirection>, BoxCollider>();
        foreach (BoxCollider button in buttons)
        {
            AllDirection(button.transform.position.x, button.transform.position.y, button);
        }
        // With no active child collider this index throws.
        _selected = buttons[0];

        LoadXML("jlfjlkej");
    }

    public void CreateXML(string filename)
    {
        XmlDocument xmlFile = new XmlDocument();
        XmlElement root = xmlFile.CreateElement("NavigationGraph");
        xmlFile.AppendChild(root);
        XmlComment comment = xmlFile.CreateComment("Position of each node of the graph");
        root.AppendChild(comment);

        foreach (BoxCollider bc in gameObject.GetComponentsInChildren<BoxCollider>(false))
        {
            XmlElement elt = xmlFile.CreateElement("Node");
            root.AppendChild(elt);
            XmlAttribute xAttr = xmlFile.CreateAttribute("x"), yAttr = xmlFile.CreateAttribute("y");
            // ToString uses the current culture, the same one float.Parse reads with in LoadXML.
            xAttr.Value = bc.transform.position.x.ToString();
            yAttr.Value = bc.transform.position.y.ToString();
            elt.Attributes.Append(xAttr);
            elt.Attributes.Append(yAttr);
        }

        comment = xmlFile.CreateComment("Direction for each button");
        root.AppendChild(comment);

        // The path is relative, with .xml appended to the name.
        xmlFile.Save(filename + ".xml");
    }

    public void LoadXML(string filename)
    {
        XmlDocument xmlFile = new XmlDocument();

        // Resources.Load gives null for an absent resource, and reading its text then throws.
        xmlFile.LoadXml(Resources.Load<TextAsset>("GUI/menu_xml_test_sample").text);

        // Paths start at the document, so only Node children of a NavigationGraph root are found.
        XmlNodeList nodes = xmlFile.SelectNodes("NavigationGraph/Node");
        XmlNodeList directionNodes = xmlFile.SelectNodes("NavigationGraph/Direction");

        int counter = 0;

        // Declared outside the loop: a node without one of the attributes reuses the previous
        // node's value, or 0 for the first node.
        float x = 0.0f, y = 0.0f;

        foreach (XmlNode node in nodes)
        {
            foreach (XmlAttribute attr in node.Attributes)
            {
                if (attr.Name == "x")
                {
                    x = float.Parse(attr.Value);
                }
                else if (attr.Name == "y")
                {
                    y = float.Parse(attr.Value);
                }
            }
            debug.Log("Noeud " + counter + " = " + x + " " + y);
            ++counter;
        }
    }

    //Dessin du graphe NavigationGraph
    private void OnDrawGizmos()
    {
        // buttons is null until Start, for example in the editor before play, so nothing is drawn
        // then.
        if (buttons == null)
            return;

        Gizmos.color = Color.blue;
        for (int i = 0; i < buttons.Length; ++i)
        {
            Gizmos.DrawWireCube(buttons[i].transform.position + buttons[i].center, buttons[i].size);
        }
    }

    /*
    Création des liens du graphe NavigationGraph.
    Chaque boutons est lié à ses quatre directions si un boutons est
    présent dans la direction voulue.
    */

    private void AllDirection(float xCurrent, float yCurrent, BoxCollider buttonCurrent)
    {
        foreach (BoxCollider button in buttons)
        {
            float y = button.transform.position.y;
            float x = button.transform.position.x;

            // Skips the button itself and any other at the same exact spot.
            if (x != xCurrent || y != yCurrent)
            {
                KeyValuePair<BoxCollider, EDirection> kp = new KeyValuePair<BoxCollider, EDirection>();

                // Only exact float equality counts as alignment.
                if (x == xCurrent)
                {
                    // Larger y is above: from (0, 0), buttons at (0, 50) and (0, 120) are both top
                    // candidates, and Link keeps (0, 50).
                    if (y > yCurrent)
                    {
                        kp = new KeyValuePair<BoxCollider, EDirection>(buttonCurrent, EDirection.E_TOP);
                        Link(kp, button);
                    }
                    else
                    {
                        kp = new KeyValuePair<BoxCollider, EDirection>(buttonCurrent, EDirection.E_BOT);
                        Link(kp, button);
                    }
                }
                else if (y == yCurrent)
                {
                    // A button sharing the y is left or right; one sharing neither coordinate gets
                    // no link.
                    if (x < xCurrent)
                    {
                        kp = new KeyValuePair<BoxCollider, EDirection>(buttonCurrent, EDirection.E_LEFT);
                        Link(kp, button);
                    }
                    else
                    {
                        kp = new KeyValuePair<BoxCollider, EDirection>(buttonCurrent, EDirection.E_RIGHT);
                        Link(kp, button);
                    }
                }
            }
        }
    }

    private void Link(KeyValuePair<BoxCollider, EDirection> kp, BoxCollider button)
    {
        BoxCollider known;
        Vector3 from = kp.Key.transform.position;
        // A candidate replaces the stored one only when strictly closer, so at equal distance the
        // first found in buttons is kept.
        if (!directions.TryGetValue(kp, out known) || Vector3.Distance(from, button.transform.position) < Vector3.Distance(from, known.transform.position))
        {
            directions[kp] = button;
        }
    }

    // The arrow keys move the selection to the neighbour that way, which NGUI learns through OnSelect.
    private void Update()
    {
        // If several arrows go down together, left wins over right, right over up and up over
        // down.
        EDirection direction = Input.GetKeyDown(KeyCode.LeftArrow) ? EDirection.E_LEFT
            : Input.GetKeyDown(KeyCode.RightArrow) ? EDirection.E_RIGHT
            : Input.GetKeyDown(KeyCode.UpArrow) ? EDirection.E_TOP
            : Input.GetKeyDown(KeyCode.DownArrow) ? EDirection.E_BOT : EDirection.E_STAY;
        BoxCollider next;
        // With no neighbour that way, the selection stays put.
        if (direction != EDirection.E_STAY && directions.TryGetValue(new KeyValuePair<BoxCollider, EDirection>(_selected, direction), out next))
        {
            // SendMessage reaches every component on the collider's object; DontRequireReceiver
            // allows objects without a handler.
            _selected.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
            _selected = next;
            _selected.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
        }
    }
}
