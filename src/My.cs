/*
 * Holds inspector-editable flags, numbers and two name strings, with no behavior of its own.
 */
using UnityEngine;

public class My : MonoBehaviour
{
    public bool f = false;
    public int a;
    public bool t=true;
    public string m_name = "AR Game";
    public string m_name2 = "ViewModel";
    public int b = 1;
    public int c = 2;
    public int d = 3;
    public int e = 4;
}
