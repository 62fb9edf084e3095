/*
 * Unity component that only stores an inspector-editable index and skill flag.
 */
using System.Xml.XPath;
using UnityEngine;
using UnityEngine.Jobs;
public class CharacterUI : MonoBehaviour
{
    public int index;
    public bool isSkill;

}
