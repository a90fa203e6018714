/*
 * Empty base type with only a parameterless constructor and no state.
 */
using UnityEngine;

public class EntityBase {
    public EntityBase() {
    }
}
