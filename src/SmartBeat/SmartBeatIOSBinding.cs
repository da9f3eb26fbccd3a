/*
 * Empty class in the SmartBeat namespace with no members.
 */
using UnityEngine;

namespace SmartBeat {
  public class SmartBeatIOSBinding {
  }
}
