// Stand-in for the camera's box-blur effect (a renderer part): only its enabled flag is kept.
using UnityEngine;

public class BoxBlurShaderCtrl : MonoBehaviour { }
