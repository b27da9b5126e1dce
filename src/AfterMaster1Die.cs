/*
 * An empty StateMachineBehaviour, so it adds nothing to any Animator state it sits on.
 */
using UnityEngine;

public class AfterMaster1Die : StateMachineBehaviour
{
}
