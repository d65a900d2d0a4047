/*
 * Keeps two shared WaitForSeconds objects, of one second and a tenth of a second, for coroutines.
 */
using UnityEngine;

public static class RenroRix_tool_vars
{
    public static readonly WaitForSeconds WAIT_1_SEC = new WaitForSeconds(1f);
    public static readonly WaitForSeconds WAIT_0_1_SEC = new WaitForSeconds(0.1f);
}
