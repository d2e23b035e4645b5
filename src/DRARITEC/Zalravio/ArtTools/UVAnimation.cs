/*
 * Plays a sprite-sheet animation by moving the material's texture offset to a grid cell chosen
 * from a value read off another transform. Start scales the texture down to one cell and records
 * the current offset. Update turns the value into a cell index and writes the new offset only when
 * the cell changes. UVAnimationMulti overrides GetValue to read any position, rotation or scale
 * axis instead of local X.
 */
using UnityEngine;

namespace DRARITEC.Zalravio.ArtTools
{
   public class UVAnimation: MonoBehaviour
   {
      [SerializeField]
      private int _gridWidth = 4;
      [SerializeField]
      private int _gridHeight = 4;
      [SerializeField]
      private float _posXScale = -100.0f;
      [SerializeField]
      protected Transform _animatedNode = null;
      [SerializeField]
      private string _texture = "_MainTex";
      [SerializeField]
      private int _indexOffset = 0;

      private Vector2 _cellSize;
      private Material _material;
      private Vector2 _prevOffset;

      public void Start()
      {
         if (_animatedNode == null)
         {
            Debug.LogError("Animated node not set!", this);
            return;
         }
         // With the default 4x4 grid each cell covers 0.25 of the texture in both U and V.
         _cellSize = new Vector2(1.0f/_gridWidth, 1.0f/_gridHeight);
         _material = GetComponent<Renderer>().material;
         _material.SetTextureScale(_texture, _cellSize);
         _prevOffset = _material.GetTextureOffset(_texture);
      }

      public void Update()
      {
         if (_animatedNode == null)
         {
            return;
         }
         var animValue = GetValue();
         // Adding 0.5 before the cast rounds non-negative values to the nearest cell; e.g. x =
         // -0.023 with the default scale of -100 gives 2.3 + 0.5 = 2.8, so cell 2.
         var cellIndex = (int)(_indexOffset + _posXScale*animValue + 0.5f);
         var currOffset = GetCellOffset(cellIndex);
         // Offsets of different cells differ by at least a whole cell on some axis, so a half-cell
         // threshold detects a cell change without rewriting the same offset every frame.
         if (currOffset.x - _prevOffset.x > _cellSize.x/2 ||
            currOffset.x - _prevOffset.x < -_cellSize.x/2 ||
            currOffset.y - _prevOffset.y > _cellSize.y/2 ||
            currOffset.y - _prevOffset.y < -_cellSize.y/2)
         {
            _material.SetTextureOffset(_texture, currOffset);
            _prevOffset = currOffset;
         }
      }

      protected virtual float GetValue()
      {
         return _animatedNode.transform.localPosition.x;
      }

      private Vector2 GetCellOffset(int cellIndex)
      {
         // Cells run row by row from the texture origin; e.g. index 6 in a 4-wide grid is row 1,
         // column 2, offset (0.5, 0.25).
         int row = cellIndex/_gridWidth;
         int col = cellIndex - row*_gridWidth;
         return new Vector2(col*_cellSize.x, row*_cellSize.y);
      }
   }

   class UVAnimationMulti: UVAnimation
   {
      public enum AnimatedAttribute
      {
         TranslateX,
         TranslateY,
         TranslateZ,
         RotateX,
         RotateY,
         RotateZ,
         ScaleX,
         ScaleY,
         ScaleZ
      }

      [SerializeField]
      private AnimatedAttribute _attribute = AnimatedAttribute.TranslateX;

      protected override float GetValue()
      {
         switch (_attribute)
         {
            case AnimatedAttribute.TranslateX:
               return _animatedNode.transform.localPosition.x;
            case AnimatedAttribute.TranslateY:
               return _animatedNode.transform.localPosition.y;
            case AnimatedAttribute.TranslateZ:
               return _animatedNode.transform.localPosition.z;
            case AnimatedAttribute.RotateX:
               // Rotation axes come from eulerAngles, so these values are degrees in the range 0
               // to 360.
               return _animatedNode.transform.localRotation.eulerAngles.x;
            case AnimatedAttribute.RotateY:
               return _animatedNode.transform.localRotation.eulerAngles.y;
            case AnimatedAttribute.RotateZ:
               return _animatedNode.transform.localRotation.eulerAngles.z;
            case AnimatedAttribute.ScaleX:
               return _animatedNode.transform.localScale.x;
            case AnimatedAttribute.ScaleY:
               return _animatedNode.transform.localScale.y;
            case AnimatedAttribute.ScaleZ:
               return _animatedNode.transform.localScale.z;
            default:
               return _animatedNode.transform.localPosition.x;
         }
      }
   }
}
