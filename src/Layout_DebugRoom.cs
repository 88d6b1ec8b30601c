/*
 * A component whose Start and Update bodies are empty, so it does nothing.
 */
using UnityEngine;
using TMPro;

public class Layout_DebugRoom : MonoBehaviour
{

void Start () 
{
}
void Update () 
{
}
}
