// Stand-in for the WeTest automation SDK: only the behaviour that WeTestManager adds to its object.
using UnityEngine;

namespace WeTest.U3DAutomation {
    public class U3DAutomationBehaviour : MonoBehaviour {
    }
}
