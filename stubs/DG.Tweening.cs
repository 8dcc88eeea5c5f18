// Stand-in for the DOTween library: the game only names its namespace.
namespace DG.Tweening { }
