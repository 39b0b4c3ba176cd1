/*
 * Holds a public copy of the user data so it can be loaded from, and written back through, its own
 * SaveLoadService.
 */
using Game.Infrastructure.Services;
using UnityEngine;
using UnityEngine.Serialization;

public class DisplayUserData : MonoBehaviour
{
  public UserData UserData;

  private UserData _userData => LoadSaveService.UserData;
  
  public void Load()
  {
    LoadSaveService.Load();
    UserData = _userData;
  }

  public void Save()
  {
    // The field is pushed back first, so edits to it are what gets saved.
    LoadSaveService.UserData = UserData;
    LoadSaveService.Save();
  }

  private SaveLoadService LoadSaveService = new SaveLoadService();
}
