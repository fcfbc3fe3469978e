/*
 * Four view transition hooks, pairing each transition start with a matching completion call.
 */
using UnityEngine;

public interface IView
{
    void transIn();

    void transOut();

    void transInComplete();

    void transOutComplete();
}
