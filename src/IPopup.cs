// PopupForm 이 구현하는 팝업 표시. 코드에서 이 타입으로 부르는 멤버는 없다. (PopupManager 는 PopupForm 으로 부른다)
public interface IPopup
{
}
