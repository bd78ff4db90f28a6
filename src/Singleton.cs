/*
 * Lazily finds and caches a scene object of type T, searching again while none is found.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
  private static T _instance;
  
  public static T instance {
    get {
      if (_instance == null) {
        _instance = (T)FindObjectOfType(typeof(T));
      }
      
      return _instance;
    }
  }
}
