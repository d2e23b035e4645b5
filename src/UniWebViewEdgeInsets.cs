/*
 * Serializable set of four integer insets compared by value, with == and != routed through Equals.
 */
using System;

[Serializable]
public class UniWebViewEdgeInsets {

  public int top;
  public int left;
  public int bottom;
  public int right;

  public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) {
    top = aTop;
    left = aLeft;
    bottom = aBottom;
    right = aRight;
  }

  public override int GetHashCode() {
    // Hashes the sum, so (1,2,0,0) and (0,0,3,0) share a hash; value-equal insets always hash
    // alike.
    return (top + left + bottom + right).GetHashCode();
  }

  public override bool Equals(object obj) {
    if (obj == null || GetType() != obj.GetType()) {
      return false;
    }
    var insets = (UniWebViewEdgeInsets)obj;
    return top == insets.top && left == insets.left && bottom == insets.bottom && right == insets.right;
  }

  public static bool operator ==(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
    // object.Equals returns true for two nulls and false for one, before calling the overridden
    // Equals.
    return Equals(inset1, inset2);
  }

  public static bool operator !=(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
    return !Equals(inset1, inset2);
  }
}
