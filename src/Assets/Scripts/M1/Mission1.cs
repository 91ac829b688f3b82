/*
 * Inherits all behaviour from MissionBase unchanged and adds no members.
 */
using UnityEngine;

public class Mission1 : MissionBase
{

}
