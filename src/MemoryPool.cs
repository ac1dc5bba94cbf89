/*
 * Keeps a fixed set of prebuilt GameObjects and hands them out instead of creating and destroying
 * them. Create fills the table with inactive clones, NewItem activates and returns the first free
 * one, RemoveItem and ClearItem deactivate them for reuse, and Dispose destroys them all.
 * Enumerating yields only the ones in use. Create must come first, since while the table is null
 * every other call does nothing or returns null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MemoryPool : System.Collections.IEnumerable, System.IDisposable {

    /// <summary>
    /// The active flag is kept in step with the clone's SetActive state and marks whether it is
    /// handed out.
    /// </summary>
    class Item {
        public GameObject gameObject; //cache GameObject
        public bool active; //active
    }

    private Item[] table; //pool Size;

    public System.Collections.IEnumerator GetEnumerator() {
        if (table != null) {
            int len = table.Length;
            for (int i = 0 ; i < len ; i++) {
                Item item = table[i];
                if (item.active == true) {
                    yield return item.gameObject; //반복문에서 변수에 대입되는 값이다.
                }
            }//for-end
        }//if-end
    }//GetEnumerator-end

    public void Create(Object original, int count) {
        // Calling Create again destroys the previous clones first, so references handed out
        // earlier point at destroyed objects.
        Dispose();

        table = new Item[count];
        for (int i = 0 ; i < count ; i++) {
            Item t = new Item();
            t.active = false;
            t.gameObject = Object.Instantiate(original) as GameObject;
            // Clones stay inactive until NewItem hands them out.
            t.gameObject.SetActive(false);
            table[i] = t;
        }
    }//Create-end

    public GameObject NewItem() {
        if (table != null) {
            int len = table.Length;
            for (int i = 0 ; i < len ; i++) {
                Item item = table[i];
                if (item.active == false) {
                    item.active = true;
                    item.gameObject.SetActive(true);

                    return item.gameObject;
                }
            }//for-end
        }//if-end
        // Null when every clone is in use; the pool never grows.
        return null;
    }//NewItem Method

    public void RemoveItem(GameObject gameObject) {
        if (table != null && gameObject != null) {
            int len = table.Length;
            for (int i = 0 ; i < len ; i++) {
                Item item = table[i];
                // An object that is not from this pool matches nothing and is ignored.
                if (item.gameObject == gameObject) {
                    item.active = false;
                    item.gameObject.SetActive(false);
                    break;
                }
            }//for-end
        }
    }//RemoveItem-end

    public void ClearItem() {
        if (table != null) {
            int len = table.Length;
            for (int i = 0 ; i < len ; i++) {
                Item item = table[i];
                if (item != null && item.active == true) {
                    item.active = false;
                    item.gameObject.SetActive(false);
                }
            }
        }
    }//ClearItem-end

    public void Dispose() {
        if (table == null) {
            return;
        }

        int len = table.Length;
        for (int i = 0 ; i < len ; i++) {
            Item t = table[i];
            Object.Destroy(t.gameObject); //풀에 저장된 오브젝트를 모두 삭제합니다.
        }
        table = null;
    }//Dispose-end
}
