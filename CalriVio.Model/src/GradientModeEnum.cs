/*
 * Gradient directions for backgrounds and borders; None is the default value.
 */
namespace CalriVio.Model
{
  public enum GradientModeEnum
  {
    None,
    Horizontal,
    Vertical,
    BackwardDiagonal,
    ForwardDiagonal
  }
}
