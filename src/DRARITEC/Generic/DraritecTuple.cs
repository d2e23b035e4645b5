namespace DRARITEC.Generic
{
  public static class DraritecTuple
  {
    /// <summary>
    /// Lets the compiler infer both type arguments.
    /// </summary>
    public static DraritecTuple<T1, T2> New<T1, T2>(T1 first, T2 second)
    {
      return new DraritecTuple<T1, T2>(first, second);
    }
  }
}
