// A stand-in for Unity's TextMeshPro package: TutorialButtons.cs imports the namespace and uses nothing from it.
namespace TMPro { }
