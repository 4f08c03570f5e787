/*
 * A component with no members, which Logo adds to the logo object.
 */
using UnityEngine;

public class GetAudioData : MonoBehaviour
{
}
