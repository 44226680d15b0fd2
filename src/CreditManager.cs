using UnityEngine;

// 타이틀의 크레딧 화면. TitleManager 가 켜고 끈다. (백키는 PopupManager.CreditBackKeyDelegate 로 TitleManager.EventCreditOff)
public class CreditManager : MonoBehaviour
{
}
