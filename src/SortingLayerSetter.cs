/*
 * Once, in Start, copies sortingLayerName and sortingOrder onto one renderer on this GameObject,
 * picked by layerType: the particle system's Renderer, a TrailRenderer, or a LineRenderer for any
 * other value. The chosen component must be present, or the assignment fails on null.
 */
using UnityEngine;

public class SortingLayerSetter : MonoBehaviour {

   public int             sortingOrder   = 0;
   public string          sortingLayerName = "Explosion";
   public LayerType  layerType = LayerType.ParticleSys;

   public enum LayerType {
      ParticleSys,
      Trail,
      LineRenderer
   };

  void Start() {
    if (layerType == LayerType.ParticleSys) {
      GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = sortingLayerName;
      GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder  = sortingOrder; 
    } else if (layerType == LayerType.Trail) {
      GetComponent<TrailRenderer>().sortingLayerName  = sortingLayerName;
      GetComponent<TrailRenderer>().sortingOrder   = sortingOrder; 
    } else {
      GetComponent<LineRenderer>().sortingLayerName  = sortingLayerName;
      GetComponent<LineRenderer>().sortingOrder   = sortingOrder; 
    }
  }
} // SortingLayerSetter
