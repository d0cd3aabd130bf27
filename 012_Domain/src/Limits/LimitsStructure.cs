/*
 * Declares a contract exposing an integer Constraint, and an And/Or composition operator.
 */
namespace Domain.Limits;
public interface ILimitConstraint
 {
  int Constraint { get; }

}
public enum CompositionOperator {
    And = 0,
    Or = 1,
}
