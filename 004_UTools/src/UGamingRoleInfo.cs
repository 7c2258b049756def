/*
 * Plain holder of three ids: a role, its pet and its rider.
 */
using UnityEngine;

public class UGamingRoleInfo
{
    public int roleId;
    public int petId;
    public int riderId;
}
