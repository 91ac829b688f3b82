/*
 * On the mission's first start, plays chat 3 once, recorded by the GoMission2 flag.
 */
using UnityEngine;

public class Mission2 : MissionBase
{
   private void Start()
    {
        if(!GameDataManager.GetOpreationData("GoMission2"))
        {
            Window_Chat.GetWindow().StartChat("3");
            GameDataManager.SaveOperationData("GoMission2");
        }
    }
}
