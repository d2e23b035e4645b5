/*
 * Object whose state is saved and restored under a unique id.
 */
namespace DRARITEC.State
{
  public interface IStateSerializable
  {
    UniqueId UniqueId { get; set; }
    ObjectState State { get; set; }
  }
}
