/*
 * Keeps a per-cell linked list of vertical voxel spans ordered by height. AddSpan inserts a new
 * span and absorbs into it every existing span it overlaps or touches, so the spans in a cell stay
 * disjoint and in order.
 */
namespace Pathfinding.Voxels {
    public class VoxelSpan {
        public uint bottom;
        public uint top;
        public VoxelSpan next;
        public int area;

        public VoxelSpan(uint b, uint t, int area) {
            this.bottom = b;
            this.top = t;
            this.area = area;
        }
    }

    public struct VoxelCell {
        public VoxelSpan firstSpan;

        public void AddSpan(uint bottom, uint top, int area, int voxelWalkableClimb) {
            VoxelSpan span = new VoxelSpan(bottom, top, area);

            if (firstSpan == null) {
                firstSpan = span;
                return;
            }

            VoxelSpan prev = null;
            VoxelSpan cur = firstSpan;

            // Spans wholly below the new one are stepped over, and each other span that starts at
            // or below its top is merged and unlinked. For example, a list [0,5],[10,15] plus a
            // new [4,12] ends as one span [0,15] at the head.
            while (cur != null && cur.bottom <= span.top) {
                if (cur.top < span.bottom) {
                    prev = cur;
                    cur = cur.next;
                    continue;
                }

                if (cur.bottom < bottom) {
                    span.bottom = cur.bottom;
                }

                if (cur.top > top) {
                    span.top = cur.top;
                }

                // Areas are combined only when the merged top and this span's top differ by at
                // most the climb height.
                if (System.Math.Abs((int)(span.top - cur.top)) <= voxelWalkableClimb) {
                    span.area = System.Math.Max(span.area, cur.area);
                }

                VoxelSpan next = cur.next;

                if (prev != null) {
                    prev.next = next;
                } else {
                    firstSpan = next;
                }

                cur = next;
            }

            if (prev != null) {
                span.next = prev.next;
                prev.next = span;
            } else {
                span.next = firstSpan;
                firstSpan = span;
            }
        }
    }
}
