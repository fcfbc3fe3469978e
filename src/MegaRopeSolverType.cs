/*
 * Selects the rope solver, either Euler (0) or Verlet (1) integration.
 */
using UnityEngine;

public enum MegaRopeSolverType { Euler, Verlet }
