/*
 * Represents a mesh edge between two vertex indices, tied to the triangle it came from; equal
 * indices throw.
 */
using UnityEngine;
using System;
public class MUtil_Edge
{

    public int v1;
    public int v2;
    public int triangleIdx;

    public Vector3 centerInWorld;

    public MUtil_Edge(int vv1, int vv2, int triIdx)
    {
        if (vv1 == vv2)
        {
            throw new Exception("edge cannot have v1 = v2");
        }

        // Indices are stored smallest first, so (5,3) and (3,5) give the same edge.
        this.v1 = vv1 < vv2 ? vv1 : vv2;
        this.v2 = vv1 < vv2 ? vv2 : vv1;

        this.triangleIdx = triIdx;

        this.centerInWorld = Vector3.zero;
    }

    public override bool Equals(object obj){
        if(obj is MUtil_Edge){
            MUtil_Edge test = (MUtil_Edge)obj;

            //stop if indices are not equal
            if(this.triangleIdx!=test.triangleIdx){
                // Edges match only within the same triangle, so an edge shared by two triangles
                // counts as two distinct edges.
                return false;
            }

            //might be equal - check v1 and v2
            if(this.v1==test.v1 && this.v2 ==test.v2){
                return true;
            }
        }
        return false;
    }

    public override int GetHashCode()
    {
        // XOR of the same three fields that Equals compares, so equal edges always hash alike.
        return this.v1 ^ this.v2 ^ this.triangleIdx;
    }

}
