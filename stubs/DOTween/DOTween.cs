// Stands in for DOTween (Demigiant, namespace DG.Tweening). The game imports the namespace but makes no DOTween calls,
// so this empty class only makes `using DG.Tweening;` resolve.
namespace DG.Tweening
{
	public static class DOTween
	{
	}
}
