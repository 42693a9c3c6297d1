/*
 * Lets an object check an Ingridient with CanUse and return an Ingridient from Use.
 */
using UnityEngine;


public interface IUsable {
  bool CanUse(Ingridient ingridient);
  Ingridient Use(Ingridient ingridient);
}
