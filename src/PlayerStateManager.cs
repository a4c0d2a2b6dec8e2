// The pet's state for the home scene: current room, level and exp, and the need values.
using UnityEngine;

public class PlayerStateManager : MonoBehaviour
{
    public static PlayerStateManager instance;

    public enum Room
    {
        SelectRoom = -1,
        OutDoor,
        LivingRoom,
        Kitchenroom,
        BedRoom,
        DressRoom,
        BathRoom
    }

    void Awake()
    {
        instance = this;
    }

    public Room GetCurrentRoom()
    {
        return (Room)PlayerPrefsKey.CurrentRoomNumber;
    }

    public void SetCurrentRoom(Room room)
    {
        PlayerPrefsKey.CurrentRoomNumber = (int)room;
    }

    public int CurrentLevel
    {
        get { return PlayerPrefsKey.GetGameCurrentLevelData(); }
    }

    public float CurrentExp
    {
        get { return PlayerPrefs.GetFloat("PlayerExp", 0); }
    }

    // Each level needs 100 exp more than the one before: level 1 needs 100, level 5 needs 500.
    public float GetLevelExp()
    {
        return CurrentLevel * 100;
    }

    // Coins for reaching level index + 1: 50 a level, so reaching level 5 (index 4) gives 250.
    public int GetLevelReward(int index)
    {
        return (index + 1) * 50;
    }

    public float PlayerValueHappy
    {
        get { return PlayerPrefsKey.GetStateHappyData(); }
    }

    public float PlayerValueHunger
    {
        get { return PlayerPrefsKey.GetStateHungerData(); }
    }

    public float PlayerValueSleep
    {
        get { return PlayerPrefsKey.GetStateSleepData(); }
    }

    public float PlayerValueIntelligence
    {
        get { return PlayerPrefs.GetFloat("StateIntelligence", 100); }
    }

    public float PlayerValueClean
    {
        get { return PlayerPrefs.GetFloat("StateClean", 100); }
    }

    // Adds value to sleep (sets it when add is false), kept within 0..100, and refreshes the
    // bedroom bar.
    public void ChangeValueSleep(float value, bool add)
    {
        float sleep = add ? PlayerValueSleep + value : value;
        PlayerPrefsKey.SetStateSleepData(Mathf.Clamp(sleep, 0, 100));
        if (UIHUD.instance)
            UIHUD.instance.ChangeValueBedRoom();
    }
}
