/*
 * Concrete placement mode that adds nothing to the base PlacementMode behaviour.
 */
using UnityEngine;
using Assets.Code;


public class DefaultPlacementMode : PlacementMode {
    public DefaultPlacementMode() {


    }

}
