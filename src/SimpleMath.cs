using UnityEngine;

public class SimpleMath : MonoBehaviour {

    // 함수: 최소값 ~ 최대 값 중에서 랜덤하게, 겹치지 않는 arrayCount개를 출력 
    public static int[] SetRandomValue(int min, int max, int arrayCount) {

        int[] value = new int[arrayCount];

        bool isEnd = false;
        float checkTime = 0f;

        for(int i = 0; i < arrayCount; i++) {
            isEnd = false;
            int j = 0;
            checkTime = 0f;

            do {
                // The int Random.Range excludes max, so distinct values need arrayCount ≤ max -
                // min, or the loop ends only through the guard.
                value[i] = Random.Range(min, max);
                for(j = 0; j < i; j++) {
                    if(value[j] == value[i]) {  // 동일하다면 break
                        break;
                    }
                }

                if(j == i)  isEnd = true;      // 첫번째에서는 j < i 가 되지 않고 나옵니다.

                // 무한루프 체크!!!!
                if((checkTime += 0.001f) > 3f) {
                    // Counts draws, 3000 per element, whatever the frame time (0 while paused).
                    // Callers get null.
                    Debug.Log(" SetRandomValue :: Stop Loop!!!  min=" + min + " max=" + max + " arrayCount=" + arrayCount);
                    return null;
                }
            }
            while(!isEnd);
        }

        return value;
    }

    // 함수: 최소값 ~ 최대 값 중에서 랜덤 생성, 괄호값이 랜덤값과 다르게 출력 
    public static int VALUE_NULL = -999;
    public static int SetRandomOtherValue(int min, int max, int compareValue)
    {
        int value;
        bool isEnd = false;
        float checkTime = 0f;

        isEnd = false;
        checkTime = 0f;

        do {
            // max is exclusive here as well.
            value = Random.Range(min, max);
            if(value != compareValue) {
                isEnd = true;
            }

            // 무한루프 체크!!!!
            if((checkTime += 0.001f) > 3f) {
                Debug.Log(" SetRandomValue :: Stop Loop!!!  min=" + min + " max=" + max + " compareValue=" + compareValue + " returnValue=" + value);
                // Fails, for example, for min 3, max 4 and compareValue 3, where only 3 can be
                // drawn.
                return VALUE_NULL;
            }
        }
        while(!isEnd);

        return value;
    }
}
