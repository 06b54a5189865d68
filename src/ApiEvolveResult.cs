/*
 * A result type with no fields, so an instance carries no data.
 */
using UnityEngine;

public class ApiEvolveResult {
    public ApiEvolveResult() {
    }

}
