/*
 * Sets the renderer's material render queue once on Start to the chosen queue value plus
 * IndexShift, ordering drawing within that queue.
 */
using UnityEngine;

namespace TM.FX
{
   public class RenderOrder: MonoBehaviour
   {
      public RenderQueue RenderQueue = RenderQueue.Geometry;
      public int IndexShift = 0;

      public void Start()
      {
         UpdateRenderQueue();
      }

      private void UpdateRenderQueue()
      {
         if (GetComponent<Renderer>() != null && GetComponent<Renderer>().material != null)
            GetComponent<Renderer>().material.renderQueue = (int)RenderQueue + IndexShift;
      }
   }



}
