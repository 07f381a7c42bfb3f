// Stand-in for DOTween, the tween library: the scripts import its namespaces and call nothing in them.
namespace DG.Tweening { }
namespace DG.Tweening.Core { }
