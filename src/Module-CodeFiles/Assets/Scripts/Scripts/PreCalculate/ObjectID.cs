/*
 * Component that carries the GOID string which PreCalculate strings together into a seed.
 */
using UnityEngine;
using ModTool.Interface;

public class ObjectID : ModBehaviour
{
    public string GOID;
}
