using UnityEngine;
using UnityEngine.Serialization;

/*캐릭터 오브젝터가 리미트/위험 포인터에 닿았는지 확인하는 코드*/
public class LimitCheck : MonoBehaviour
{
    public Camera GameCamera;
    RaycastHit hit;
    
    public GameCtrl_02 Ctrl02;
    
    //리미트 포인터에 닿았는지 확인하기 위한 용도
    public bool isChecking;
    //리미트 포인터 이전에 있는 위험 포인터에 닿았는지 확인하기 위한 용도
    public bool isDangerChecking;

    // Start is called before the first frame update
    void Start()
    {
        // Looked up by object name, so the scene must contain objects named exactly "GameCtrl" and
        // "Main Camera".
        Ctrl02 = GameObject.Find("GameCtrl").GetComponent<GameCtrl_02>();
        GameCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        //한번 검사 후 다시 실행되지 않도록 방지
        if (isChecking)
        {
            // Once a limit point is hit, the check stays off until isChecking is cleared outside
            // this class, so limitActive fires once per run.
            return;
        }

        //현재 위치에서 Ray를 쏘아 닿은 오브젝터의 태그를 확인한다.
        var ray = GameCamera.ScreenPointToRay(GameCamera.WorldToScreenPoint(this.transform.position));
        if (Physics.Raycast(ray, out hit))
        {
            //이미 시간이 멈춰져 있는 상태라면 실행하지 않음
            if (Time.timeScale.Equals(0f))
            {
                // While paused (timeScale 0), hits are ignored and the flags stay unchanged.
                return;
            }
            //리미트 포인터와 닿았을 때 실행
            if (hit.transform.gameObject.CompareTag("Game2limitPoint"))
            {
                Ctrl02.limitActive();
                //현재 스크립트를 중지 후 문제 생성때 다시 활성화
                isChecking = true;
            }
            
            //주의 포인터와 닿았을 때 실행
            else if (hit.transform.gameObject.CompareTag("Game2DangerPoint"))
            {
                //위험에 닿았을 때 한번 실행 되도록 방지
                if (isDangerChecking == false)
                {
                    Ctrl02.EffectPlay(Ctrl02.EffectSound, "Danger");
                    // The danger sound plays only once until isDangerChecking is reset elsewhere.
                    isDangerChecking = true;
                }
            }
        }
    }
}
