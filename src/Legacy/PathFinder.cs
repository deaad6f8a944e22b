using System;
using UnityEngine;

namespace Legacy
{
    /// <summary>
    /// Searches block cells from the entity's cell toward the target cell. Each expanded cell is
    /// closed, and its horizontal, ladder and wall moves are scored by path length plus straight
    /// distance to the target. If the target is never reached, the path ends at the cell that came
    /// closest.
    /// </summary>
    public class PathFinder
    {
        private IBlockAccess m_BlockAccess;
        private Path m_Path;
        private PathPointMap m_Points;
        private PathPoint[] m_AdjacentPathPoints;
        private bool m_bCanOpenDoors;
        private bool m_BlockMovement;
        private bool m_WaterAsLand;
        private bool m_bCanEnterDoors;
        private bool m_CanClimbLadders;
        private bool m_CanClimbWalls;
        private bool m_ShouldRecord;
        /// <summary>
        /// Shared by all instances, so Destruct creates the release delegate only once.
        /// </summary>
        private static Action<object> m_ReleasePointAction;

        public PathFinder(IBlockAccess _ba, bool _bDr, bool _bMvBl, bool _bWa, bool _bDrn, bool _canClimbLadders, bool _bCanClimbWalls)
        {
            this.m_Path = new Path();
            this.m_Points = new PathPointMap();
            // Holds the moves from one expansion: at most 4 horizontal, 2 ladder and 8 wall moves,
            // so at most 14 of the 32 slots are filled.
            this.m_AdjacentPathPoints = new PathPoint[32];
            this.m_BlockAccess = _ba;
            this.m_bCanOpenDoors = _bDr;
            this.m_BlockMovement = _bMvBl;
            this.m_WaterAsLand = _bWa;
            this.m_bCanEnterDoors = _bDrn;
            this.m_CanClimbWalls = _bCanClimbWalls;
            this.m_CanClimbLadders = _canClimbLadders;
        }

        public PathEntity Calculate(EntityAlive _fromEntity, EntityAlive _toEntity, float _distance, bool _shouldBreakWalls)
        {
            // Aims at the target's feet: its x/z position and the bottom of its bounding box.
            return this.Calculate(_fromEntity, _toEntity.position.x, _toEntity.boundingBox.min.y, _toEntity.position.z, _distance, _shouldBreakWalls);
        }

        public PathEntity Calculate(EntityAlive _entity, int _x, int _y, int _z, float _distance, bool _shouldBreakWalls)
        {
            // Adds 0.5 so the target is the centre of the given block.
            return this.Calculate(_entity, (float)_x + 0.5f, (float)_y + 0.5f, (float)_z + 0.5f, _distance, _shouldBreakWalls);
        }

        public void Destruct()
        {
            if (m_ReleasePointAction == null)
            {
                m_ReleasePointAction = new Action<object>(obj => (obj as PathPoint).Release());
            }

            Action<object> releaseAction = m_ReleasePointAction;
            // Calls Release on every point held from the last search.
            this.m_Points.map(releaseAction);
        }

        private PathEntity Calculate(EntityAlive par0001, double par0002, double par0003, double par0004, float par0005, bool par0006)
        {
            // Results of a previous search are dropped before starting.
            this.m_Path.clearPath();
            this.m_Points.Clear();
            bool waterAsLand = this.m_WaterAsLand;
            int y = GameUtils.Fastfloor(par0001.boundingBox.min.y + 0.5d);

            // When the entity is in liquid, the start is raised to the first non-liquid cell above
            // its feet. Example: feet at y 10 with liquid at 10 and 11 start at 12.
            if (this.m_bCanEnterDoors && par0001.IsInWater()) {
                y = (int)par0001.boundingBox.min.y;

                int block = (int)this.m_BlockAccess.GetBlock(GameUtils.Fastfloor(par0001.position.x), y, GameUtils.Fastfloor(par0001.position.z)).type;
                while (Block.list[block].blockMaterial.IsLiquid)
                {
                    y++;
                    block = (int)this.m_BlockAccess.GetBlock(GameUtils.Fastfloor(par0001.position.x), y, GameUtils.Fastfloor(par0001.position.z)).type;
                }

                waterAsLand = this.m_WaterAsLand;
                // For this search only, liquid is not land, so isFree reports it as passable
                // liquid (2) instead of -1. The setting is restored after the search.
                this.m_WaterAsLand = false;
            }
            else {
                y = GameUtils.Fastfloor(par0001.boundingBox.min.y + 0.5d);
            }
         

            PathPoint var8 = this.openPoint(GameUtils.Fastfloor(par0001.boundingBox.min.x), y, GameUtils.Fastfloor(par0001.boundingBox.min.z), BlockFace.None, 0f, null, 0f);
            // Subtracting half the width and depth puts the target on the corner cell the entity
            // would fill, matching the start, which uses the bounding box minimum. Example: target
            // x 10.5 with width 1 gives cell 10.
            PathPoint var9 = this.openPoint(GameUtils.Fastfloor(par0002 - par0001.width / 2f), GameUtils.Fastfloor(par0003), GameUtils.Fastfloor(par0004 - par0001.depth / 2f), BlockFace.None, 0f, null, 0f);
            // Not a position: the entity's size in cells, used by isFree as the box to clear. Each
            // axis is floor(size + 1), so width 0.6 and height 1.8 give 1 and 2.
            PathPoint var10 = PathPoint.Allocate(GameUtils.Fastfloor(par0001.width + 1.0f), GameUtils.Fastfloor(par0001.height + 1.0f), GameUtils.Fastfloor(par0001.depth + 1.0f));
            PathEntity var11 = this.addToPath(par0001, var8, var9, var10, par0005, par0006);
            this.m_WaterAsLand = waterAsLand;
            return var11;
        }

        private PathEntity addToPath(EntityAlive par0001, PathPoint par0002, PathPoint par0003, PathPoint par0004, float par0005, bool par0006)
        {
            // The start costs nothing; its estimate is the straight distance to the target.
            par0002.totalPathDistance = 0.0f;
            par0002.distanceToNext = par0002.distanceTo(par0003);
            par0002.distanceToTarget = par0002.distanceToNext;
            par0002.blockShiftModifier = Vector3.zero;
            this.m_ShouldRecord = par0006;
            par0002.isClimb = par0001.Climbing;

            if (par0001.Climbing)
            {
                par0002.shouldYaw = true;
                par0002.yaw = par0001.rotation.y;
            }

            // If the start cell holds a multi-block and the cell above is clear, the start is
            // lifted by one. If the start cell is empty, the block below may shift it sideways;
            // the vertical part is dropped.
            BlockValue block = this.m_BlockAccess.GetBlock(par0002.xCoord, par0002.yCoord, par0002.zCoord);
            if (block.type > 0) {
                Block blockType = Block.list[block.type];
                if (blockType.IsMovementBlocked(block, BlockFace.None)) {
                    int var13 = this.isFree(par0001, par0002, par0002.xCoord, par0002.yCoord + 1, par0002.zCoord, par0004, BlockFace.None);
                    if (var13 == 1) {
                        par0002.blockShiftModifier = new Vector3(0.0f, 1.0f, 0.0f);
                    }
                }
            }
            else {
                block = this.m_BlockAccess.GetBlock(par0002.xCoord, par0002.yCoord - 1, par0002.zCoord);
                if (block.type > 0) {
                    Block blockType = Block.list[block.type];
                    BlockFaceFlag flags = blockType.JumpFaces(block, 0f);
                    if (flags != 0)
                    {
                        BlockFace face = BlockFaceFlags.ToBlockFace(flags);
                        par0002.blockShiftModifier = blockType.StepMoveOffsetFromCenter(block, face, face, par0001.yaw);
                        par0002.blockShiftModifier.y = 0.0f;
                    }
                }
                
            }

            this.m_Path.clearPath();
            this.m_Path.addPoint(par0002);
            PathPoint var12 = par0002;

            while (!this.m_Path.isPathEmpty())
            {
                PathPoint var14 = this.m_Path.dequeue();

                if (var14.Equals(par0003))
                {
                    return this.createEntityPath(par0002, par0003);
                }

                // Tracks the closest point as the fallback end. Until some point is nearer in 3D
                // than the start, a point nearer in x/z alone also counts.
                if (var14.distanceTo(par0003) < var12.distanceTo(par0003))
                {
                    var12 = var14;
                }
                else if (((object)var12 == (object)par0002) && var14.distanceToXZ(par0003) < var12.distanceToXZ(par0003))
                {
                    var12 = var14;
                }

                // Marks the point closed; openPoint returns null for it from now on.
                var14.isFirst = true;
                int var15 = this.getNeighbors(par0001, var14, par0004, par0003, par0005);

                for (int var16 = 0; var16 < var15; ++var16)
                {
                    PathPoint var17 = this.m_AdjacentPathPoints[var16];
                    float var18 = var14.totalPathDistance + var14.distanceTo(var17);

                    // Only a first visit or a cheaper route replaces the point's predecessor and
                    // cost.
                    if (!var17.isAssigned() || var18 < var17.totalPathDistance)
                    {
                        var17.previous = var14;
                        var17.totalPathDistance = var18;
                        var17.distanceToNext = var17.distanceTo(par0003);

                        if (var17.isAssigned())
                        {
                            // An already assigned point gets its priority updated instead of being
                            // added a second time.
                            this.m_Path.changeDistance(var17, var17.totalPathDistance + var17.distanceToNext);
                        }
                        else {
                            var17.distanceToTarget = var17.totalPathDistance + var17.distanceToNext;
                            this.m_Path.addPoint(var17);
                        }
                    }
                }
            }

            // If no point got closer than the start, there is no useful partial path.
            if ((object)var12 == (object)par0002)
            {
                return null;
            }
            else {
                return this.createEntityPath(par0002, var12);
            }
        }

        /// <summary>
        /// Appends moves in a fixed order: horizontal, then ladders, then walls. Each step gets the
        /// running count and returns the new one.
        /// </summary>
        private int getNeighbors(EntityAlive par0001, PathPoint par0002, PathPoint par0003, PathPoint par0004, float par0005)
        {
            int var6 = 0;
            var6 = this.getHorizontalNeighbors(var6, par0001, par0002, par0003, par0004, par0005);

            if (this.m_CanClimbLadders)
            {
                var6 = this.getLadderNeighbors(var6, par0001, par0002, par0003, par0004, par0005);
            }

            if (this.m_CanClimbWalls)
            {
                var6 = this.getWallNeighbors(var6, par0001, par0002, par0003, par0004, par0005);
            }

            return var6;
        }

        private int getHorizontalNeighbors(int par0001, EntityAlive par0002, PathPoint par0003, PathPoint par0004, PathPoint par0005, float par0006)
        {
            int var7 = 0;

            // var7 is the allowed step-up: one cell, and only if the space above the current point
            // is clear for the entity's size.
            if (this.isFree(par0002, par0003, par0003.xCoord, par0003.yCoord + 1, par0003.zCoord, par0004, BlockFace.None) == 1)
            {
                var7 = 1;
            }

            // Looks at the block under the entity's middle, half its size in cells (rounded down)
            // from the current point. Size 2 looks one cell over; size 1 looks at the current
            // cell.
            Vector3i localOffset = new Vector3i(par0003.xCoord + par0004.xCoord / 2, par0003.yCoord, par0003.zCoord + par0004.zCoord / 2);

            BlockValue block = this.m_BlockAccess.GetBlock(localOffset.x, localOffset.y, localOffset.z);
            Block blockType = Block.list[block.type];
            
            // waterBlocked holds only if step-up is allowed and, where the centre block flags any
            // face, its step height is at most 1. Otherwise no step-up is offered in any
            // direction.
            bool waterBlocked = var7 > 0;
            BlockFaceFlag centerOpenFaceFlags = blockType.JumpFaces(block, par0002.yaw);

            if (centerOpenFaceFlags != 0)
            {
                waterBlocked = waterBlocked && blockType.GetStepHeight(block, BlockFace.None) <= 1f;
            }

            if (!waterBlocked)
            {
                var7 = 0;
            }

            // Get front sides
            bool faceNorth = (centerOpenFaceFlags & BlockFaceFlag.North) == BlockFaceFlag.North;
            bool faceSouth = (centerOpenFaceFlags & BlockFaceFlag.South) == BlockFaceFlag.South;
            bool faceEast = (centerOpenFaceFlags & BlockFaceFlag.East) == BlockFaceFlag.East;
            bool faceWest = (centerOpenFaceFlags & BlockFaceFlag.West) == BlockFaceFlag.West;

            // NORTH
            if (waterBlocked || !faceNorth || this.m_ShouldRecord) {
                // Each direction is tried unless step-up is off, the centre block flags that face
                // and recording is off.
                par0001 = this.makeMove(par0001, par0002, par0003, blockType, block, par0003.xCoord, par0003.yCoord, par0003.zCoord + 1, par0004, var7, par0005, par0006, BlockFace.North);
            }

            // SOUTH
            if (waterBlocked || !faceSouth || this.m_ShouldRecord) {
                par0001 = this.makeMove(par0001, par0002, par0003, blockType, block, par0003.xCoord, par0003.yCoord, par0003.zCoord - 1, par0004, var7, par0005, par0006, BlockFace.South);
            }

            // EAST
            if (waterBlocked || !faceEast || this.m_ShouldRecord) {
                par0001 = this.makeMove(par0001, par0002, par0003, blockType, block, par0003.xCoord + 1, par0003.yCoord, par0003.zCoord, par0004, var7, par0005, par0006, BlockFace.East);
            }

            // WEST
            if (waterBlocked || !faceWest || this.m_ShouldRecord) {
                par0001 = this.makeMove(par0001, par0002, par0003, blockType, block, par0003.xCoord - 1, par0003.yCoord, par0003.zCoord, par0004, var7, par0005, par0006, BlockFace.West);
            }

            return par0001;
        }

        private int makeMove(int par0001, EntityAlive par0002, PathPoint par0003, Block par0004, BlockValue par0005, int x, int y, int z, PathPoint par0010, int par0011, PathPoint par0012, float par0013, BlockFace face)
        {
           
            PathPoint var15 = this.getBlockPath(par0002, par0003, par0004, par0005, x, y, z, par0010, par0011, face, par0012, par0013);

            if (var15 != null)
            {
                // Only moves that produced a point take a slot.
                this.m_AdjacentPathPoints[par0001++] = var15;
            }

            return par0001;
        }

        /// <summary>
        /// try to climb up or down ladders
        /// </summary>
        private int getLadderNeighbors(int par0001, EntityAlive par0002, PathPoint par0003, PathPoint par0004, PathPoint par0005, float par0006)
        {
            par0001 = this.getLadderSideMoves(par0001, par0002, par0003, par0004, par0005, par0006);
            return par0001;
        }

        private int getLadderSideMoves(int par0001, EntityAlive par0002, PathPoint par0003, PathPoint par0004, PathPoint par0005, float par0006)
        {
            // Counts ladder blocks stacked upward from the current cell, each with room for the
            // entity. A single ladder block gives no climb.
            int var7 = this.getNumberOfOpenSpaces(par0002, par0003, par0003.xCoord, par0003.yCoord, par0003.zCoord, 1, par0004, true);

            if (var7 < 2)
            {
                return par0001;
            }

            // Targets the top of the ladder run: with 3 ladder blocks the candidates are 4 and 3
            // cells above.
            var7++;

            //find yaw orientation of ladder
            float ladderYaw = 0.0f;
            
            // Yaw comes from the faces of the block at the current cell; with no block there it
            // stays 0.
            BlockValue ladderBlock = this.m_BlockAccess.GetBlock(par0003.xCoord, par0003.yCoord, par0003.zCoord);
            if (ladderBlock.type > 0) {
                Block var18 = Block.list[ladderBlock.type];
                BlockFaceFlag var22 = var18.JumpFaces(ladderBlock, 0f);

                ladderYaw = BlockFaceFlags.YawForDirection(BlockFaceFlags.ToBlockFace(var22));
            }

            for (int var9 = 0; var9 < 2; ++var9)
            {
                int var10 = var7 - var9;

                // A climb target needs a free horizontal neighbour at that height to step off
                // onto.
                if (this.validFaceForPos(par0002, par0003, par0003.xCoord, par0003.yCoord + var10, par0003.zCoord, par0004) == true) {
                    PathPoint var11 = this.openPoint(par0003.xCoord, par0003.yCoord + var10, par0003.zCoord, BlockFace.None, 0.0f, par0005, par0006);
                    if (var11 != null) {
                        var11.isClimb = true;
                        var11.shouldYaw = true;
                        var11.yaw = ladderYaw;
                        this.m_AdjacentPathPoints[par0001++] = var11;
                    }
                }
            }

            return par0001;
        }

        /// <summary>
        /// True if any of the four horizontal neighbours at the given height is free (isFree result
        /// 1), tried north, south, east, west.
        /// </summary>
        private bool validFaceForPos(EntityAlive par0001, PathPoint par0002, int par0003, int par0004, int par0005, PathPoint par0006)
        {
            if (this.isFree(par0001, par0002, par0003, par0004, par0005 + 1, par0006, BlockFace.North) == 1) {
                return true;
            }
            else if (this.isFree(par0001, par0002, par0003, par0004, par0005 - 1, par0006, BlockFace.South) == 1) {
                return true;
            }
            else if (this.isFree(par0001, par0002, par0003 + 1, par0004, par0005, par0006, BlockFace.East) == 1) {
                return true;
            }
            else {
                return this.isFree(par0001, par0002, par0003 - 1, par0004, par0005, par0006, BlockFace.West) == 1;
            }

        }

        /// <summary>
        /// Counts consecutive matching blocks from the start cell in steps of par0006, stopping at
        /// the first miss or after 1000. With par0008 a match is a ladder with room for the entity;
        /// otherwise a non-liquid multi-block. Air always ends the count.
        /// </summary>
        private int getNumberOfOpenSpaces(EntityAlive par0001, PathPoint par0002, int par0003, int par0004, int par0005, int par0006, PathPoint par0007, bool par0008)
        {
            int var9 = 0;

            Vector3i localOffset = new Vector3i(par0003, par0004, par0005);
            for (int var10 = 0; var10 < 1000; ++var10)
            {
                int var11 = par0004 + var10 * par0006;
                localOffset.y = var11;
                BlockValue block = this.m_BlockAccess.GetBlock(par0003, var11, par0005);
                int var13 = (int)block.type;

                bool isBlock = var13 > 0;

                if (isBlock)
                {
                    Block blockType = Block.list[var13];

                    if (par0008) {
                        if (!blockType.IsLadder())
                        {
                            isBlock = false;
                        } 
                        else if (this.isFree(par0001, par0002, par0003, var11, par0005, par0007, BlockFace.None) != 1) {
                            isBlock = false;
                        }
                    }
                    else if (blockType.blockMaterial.IsLiquid || !blockType.IsMovementBlocked(block, BlockFace.None))
                    {
                        isBlock = false;
                    }
                }

                if (!isBlock)
                {
                    break;
                }

                ++var9;
            }

            return var9;
        }

        private int getWallNeighbors(int par0001, EntityAlive par0002, PathPoint par0003, PathPoint par0004, PathPoint par0005, float par0006)
        {
            par0001 = this.getWallMoves(par0001, par0002, par0003, par0003.xCoord, par0003.yCoord, par0003.zCoord + 1, par0004, par0005, par0006, BlockFace.North);
            par0001 = this.getWallMoves(par0001, par0002, par0003, par0003.xCoord, par0003.yCoord, par0003.zCoord - 1, par0004, par0005, par0006, BlockFace.South);
            par0001 = this.getWallMoves(par0001, par0002, par0003, par0003.xCoord + 1, par0003.yCoord, par0003.zCoord, par0004, par0005, par0006, BlockFace.East);
            par0001 = this.getWallMoves(par0001, par0002, par0003, par0003.xCoord - 1, par0003.yCoord, par0003.zCoord, par0004, par0005, par0006, BlockFace.West);
            return par0001;
        }

        private int getWallMoves(int par0001, EntityAlive par0002, PathPoint par0003, int par0004, int par0005, int par0006, PathPoint par0007, PathPoint par0008, float par0009, BlockFace face)
        {
            // The neighbouring column needs at least 2 matching wall blocks.
            int var10 = this.getNumberOfOpenSpaces(par0002, par0003, par0004, par0005, par0006, 1, par0007, false);

            if (var10 < 2)
            {
                return par0001;
            }

            //reach for wall and go up it
            var10++;

            for (int var11 = 0; var11 < 2; ++var11)
            {
                int var12 = var10 - var11;

                // Targets stay in the current column: a wall 2 blocks high gives candidates 3 and
                // 2 cells above.
                if (this.validFaceForPos(par0002, par0003, par0003.xCoord, par0003.yCoord + var12, par0003.zCoord, par0007) == true) {
                    PathPoint var13 = this.openPoint(par0003.xCoord, par0003.yCoord + var12, par0003.zCoord, BlockFace.None, 0.0f, par0008, par0009);

                    if (var13 != null) {
                        var13.isClimb = true;
                        var13.shouldYaw = true;
                        var13.yaw = BlockFaceFlags.YawForDirection(face);
                        this.m_AdjacentPathPoints[par0001++] = var13;
                    }
                }
            }

            return par0001;
        }

        /// <summary>
        /// isFree results used here: 1 free, 2 free with liquid, 0 blocked, -1 liquid while liquid
        /// counts as land.
        /// </summary>
        private PathPoint getBlockPath(EntityAlive par0001, PathPoint par0002, Block meBlockType, BlockValue par0005, int par0006, int par0007, int par0008, PathPoint par0009, int par0010, BlockFace stepOverFace, PathPoint par0011, float par0012)
        {
            PathPoint var13 = null;
            int var14 = this.isFree(par0001, par0002, par0006, par0007, par0008, par0009, stepOverFace);

            // Liquid cells are opened as they are, with no step-up or drop handling.
            if (var14 == 2) {
                return this.getDoorBlockPath(par0001, par0002, meBlockType, par0005, par0006, par0007, par0008, par0009, stepOverFace, par0011, par0012);
            }
            else
            {
                bool var15 = true;

                if (var14 == 1 || this.m_ShouldRecord)
                {
                    var13 = this.getDoorBlockPath(par0001, par0002, meBlockType, par0005, par0006, par0007, par0008, par0009, stepOverFace, par0011, par0012);

                    // A point that rises through its block shift needs headroom above it and takes
                    // no further step-up or drop.
                    if (var13 != null && var13.blockShiftModifier.y > 0.0f) {
                        if (this.isFree(par0001, par0002, par0006, par0007 + 1, par0008, par0009, BlockFace.None) != 1) {
                            var13 = null;
                        }

                        par0010 = 0;
                        var15 = false;
                    }
                }

                if ((var13 != null && var13.blockShiftModifier.y > 0.0f || var13 == null && par0010 > 0))
                {
                    // Before stepping up, the block above the current point must not flag its
                    // bottom or the face toward the move.
                    BlockValue var18 = this.m_BlockAccess.GetBlock(par0002.xCoord, par0002.yCoord + 1, par0002.zCoord);
                    int var21 = (int)var18.type;

                    if (var21 > 0) {
                        Block var20 = Block.list[var21];
                        BlockFaceFlag var22 = var20.JumpFaces(var18, par0001.yaw);
                        var22 &= BlockFaceFlag.Bottom | BlockFaceFlags.FromBlockFace(stepOverFace);

                        if (var22 != 0) {
                            if (this.m_ShouldRecord) {
                                if (var13 != null) {
                                    var13.blockShiftModifier = Vector3.zero;
                                }
                            }
                            else {
                                var13 = null;
                                par0010 = 0;
                            }
                        }
                    }
                }

                // Tries the cell one step higher when nothing was found level.
                if (var13 == null && par0010 > 0 && var14 != -3 && var14 != -4 && this.isFree(par0001, par0002, par0006, par0007 + par0010, par0008, par0009, stepOverFace) == 1) {
                    var13 = this.getDoorBlockPath(par0001, par0002, meBlockType, par0005, par0006, par0007 + par0010, par0008, par0009, stepOverFace, par0011, par0012);
                    par0007 += par0010;
                }

                // Follows free cells downward from the chosen point.
                if (var13 != null && var15 == true)
                {
                    int var16 = 0;
                    var14 = 0;

                    // Stops at y 0.
                    while (par0007 > 0)
                    {
                        var14 = this.isFree(par0001, par0002, par0006, par0007 - 1, par0008, par0009, BlockFace.None);

                        // If liquid counts as land, liquid below rejects the move.
                        if (this.m_WaterAsLand && var14 == -1) {
                            return null;
                        }

                        if (var14 != 1)
                        {
                            break;
                        }

                        var16++;

                        // Falls of up to 3 cells are allowed; a 4th free cell below rejects the
                        // move. Example: free at y-1, y-2 and y-3 over solid ground lands at y-3.
                        if (var16 >= 4)
                        {
                            return null;
                        }

                        par0007--;

                        if (par0007 > 0) {
                            // Re-opening at each lower cell computes the shift there; the cells
                            // passed stay in the point map.
                            var13 = this.getDoorBlockPath(par0001, par0002, meBlockType, par0005, par0006, par0007, par0008, par0009, BlockFace.None, par0011, par0012);
                        }
                    }

                    if (var14 == -2)
                    {
                        return null;
                    }
                }

                return var13;
            }
        }

        /// <summary>
        /// If the block at the current point flags the face toward the move, the shift comes from
        /// that block, crossing from that face to its opposite; otherwise from the target cell
        /// entered through the opposite face.
        /// </summary>
        private PathPoint getDoorBlockPath(EntityAlive par0001, PathPoint par0002, Block par0003, BlockValue par0004, int par0005, int par0006, int par0007, PathPoint par0008, BlockFace par0009, PathPoint par0010, float par0011)
        {
            BlockFaceFlag bfFlags = par0003.JumpFaces(par0004, par0001.yaw);

            if ((bfFlags & BlockFaceFlags.FromBlockFace(par0009)) != 0) {
                
                return this.openPoint(par0005, par0006, par0007, par0002.xCoord, par0002.yCoord, par0002.zCoord, par0009, BlockFaceFlags.OppositeFace(par0009), par0001.yaw, par0010, par0011);
            }

            return this.openPoint(par0005, par0006, par0007, BlockFaceFlags.OppositeFace(par0009), par0001.yaw, par0010, par0011);
        }

        private PathPoint openPoint(int par0001, int par0002, int par0003, BlockFace par0004, float par0005, PathPoint par0006, float par0007)
        {
            return this.openPoint(par0001, par0002, par0003, par0001, par0002, par0003, par0004, par0004, par0005, par0006, par0007);
        }

        /// <summary>
        /// Returns the one point for a cell, creating it on first use. Gives null for a closed
        /// cell, or when a target is given and the cell is par0011 or farther from it, so the
        /// search only spreads within that radius of the target. par0004 to par0006 name the block
        /// whose shape gives the shift.
        /// </summary>
        private PathPoint openPoint(int par0001, int par0002, int par0003, int par0004, int par0005, int par0006, BlockFace par0007, BlockFace par0008, float par0009, PathPoint par0010, float par0011)
        {
            int var12 = PathPoint.makeHash(par0001, par0002, par0003);
            PathPoint var13 = (PathPoint)this.m_Points.Get(var12);

            if (var13 == null)
            {
                var13 = PathPoint.Allocate(par0001, par0002, par0003);
                this.m_Points.Put(var12, var13);
            }

            if (var13.isFirst)
            {
                return null;
            }
            else if (par0010 != null && var13.distanceTo(par0010) >= par0011)
            {
                return null;
            }
            else {
                // A point reached again may still carry a shift from another route.
                var13.blockShiftModifier = Vector3.zero;
                BlockValue block = this.m_BlockAccess.GetBlock(par0004, par0005, par0006);
                int blockType = (int)block.type;

                if (blockType > 0) {
                    Block var16 = Block.list[blockType];
                    BlockFaceFlag flags = var16.JumpFaces(block, par0009) & BlockFaceFlags.FromBlockFace(par0007);

                    // A matching face uses the block's shift position; otherwise its step height
                    // lifts the point. An empty cell leaves no shift.
                    if (flags != 0) {
                        var13.blockShiftModifier = var16.StepMoveOffsetFromCenter(block, par0007, par0008, par0009);
                    }
                    else {
                        var13.blockShiftModifier = new Vector3(0.0f, var16.GetStepHeight(block, BlockFace.None), 0.0f);
                    }
                }


                return var13;
            }
        }

        /// <summary>
        /// Checks the box the entity would fill with its lower end at the given cell. Returns 1
        /// free, 2 free with liquid, -1 liquid while liquid counts as land, 0 blocked; a blocking
        /// block gives 0 even after liquid was seen.
        /// </summary>
        private int isFree(EntityAlive par0001, PathPoint par0002, int par0003, int par0004, int par0005, PathPoint par0006, BlockFace excludeFace)
        {
            bool var7 = false;
            BlockFace stepOverFace = BlockFaceFlags.OppositeFace(excludeFace);

            Vector3 startingPosition = new Vector3((float)par0002.xCoord, (float)par0002.yCoord, (float)par0002.zCoord);
            // Cells per side: floor((size - 1) / 2 + 0.5). Size 1 gives 0 (one column); sizes 2
            // and 3 give 1 (three columns).
            int xOffset = (int)Math.Floor((par0006.xCoord - 1) / 2d + 0.5);

            int zOffset = (int)Math.Floor((par0006.zCoord - 1) / 2d + 0.5);
            
            for (int xx = par0003 - xOffset; xx < par0003 + xOffset + 1; xx++)
            {
                // Faces shared with the next column inside the box.
                BlockFaceFlag westBlockFaceFlag = BlockFaceFlag.None;
                
                if (xx > par0003 - xOffset)
                {
                    westBlockFaceFlag |= BlockFaceFlag.West;
                }

                if (xx < par0003 + xOffset)
                {
                    westBlockFaceFlag |= BlockFaceFlag.East;
                }

                for (int yy = par0004; yy < par0004 + par0006.yCoord; ++yy)
                {
                    BlockFaceFlag bottomBlockFaceFlag = BlockFaceFlag.None;
                    
                    if (yy > par0004)
                    {
                        bottomBlockFaceFlag |= BlockFaceFlag.Bottom;
                    }

                    if (yy < par0004 + par0006.yCoord)
                    {
                        bottomBlockFaceFlag |= BlockFaceFlag.Top;
                    }

                    
                    for (int zz = par0005 - zOffset; zz < par0005 + zOffset + 1; ++zz)
                    {
                        BlockFaceFlag northBlockFaceFlag = BlockFaceFlag.None;
                      
                        if (zz > par0005 - zOffset)
                        {
                            northBlockFaceFlag |= BlockFaceFlag.South;
                        } 
                      
                        if (zz < par0005 + zOffset)
                        {
                            northBlockFaceFlag |= BlockFaceFlag.North;
                        }

                        BlockValue block = this.m_BlockAccess.GetBlock(xx, yy, zz);
                        int blockType = (int)block.type;

                        if (blockType <= 0) {
                            continue;
                        }

                        Block var31 = Block.list[blockType];
                        bool var33 = xx == par0003 && yy == par0002.yCoord && zz == par0005;
                        BlockFaceFlag cw = BlockFaceFlag.None;

                        // Face checks run only when the opposite of excludeFace is a real face.
                        // The faces tested are those inside the box plus the front sides seen from
                        // the current point; any one the block flags blocks the cell.
                        if (stepOverFace != BlockFace.None) { 
                            cw = westBlockFaceFlag | northBlockFaceFlag;
                            cw |= BlockFaceFlags.FrontSidesFromPosition(new Vector3i(xx, yy, zz), startingPosition);

                            if (cw != 0) {
                                BlockFaceFlag blockTypeCheckFaces = var31.JumpFaces(block, par0001.yaw) & cw;

                                //If one of the front faces is on the current center stepover position, don't include it in the check
                                if (var33)
                                {
                                    blockTypeCheckFaces &= ~(BlockFaceFlags.FromBlockFace(stepOverFace));
                                    cw &= ~(BlockFaceFlags.FromBlockFace(stepOverFace));
                                }

                                if (blockTypeCheckFaces != 0) {
                                    return 0;
                                }
                            }                            
                        }

                        //ignore ladders
                        if (var31.IsLadder())
                        {
                            continue;
                        }

                        // Liquid is remembered, or rejected with -1 when it counts as land, and
                        // still goes through the collision check below.
                        if (var31.blockMaterial.IsLiquid && this.m_bCanEnterDoors)
                        {
                            if (!this.m_WaterAsLand)
                            {
                                var7 = true;
                            }
                            else
                            {
                                return -1;
                            }
                        }
                        else if (!this.m_bCanOpenDoors && Block.list[blockType].HasTag(BlockTags.Door) && !DoorHelper.IsDoorOpen(block.meta))
                        {
                            return 0;
                        }

                        // Blocks without collision for the faces in cw pass; with m_BlockMovement,
                        // doors and windows pass too.
                        if (!var31.IsMovementBlocked(block, cw) || this.m_BlockMovement && (Block.list[blockType].HasTag(BlockTags.Door) || Block.list[blockType].HasTag(BlockTags.Window)))
                        {
                            continue;
                        }

                        return 0;
                    }
                }
            }

            return var7 ? 2 : 1;
        }

        /// <summary>
        /// Builds the path array by following previous links back from the end point.
        /// </summary>
        private PathEntity createEntityPath(PathPoint par0001, PathPoint par0002)
        {
            int var3 = 1;
            PathPoint var4;

            for (var4 = par0002; var4.previous != null; var4 = var4.previous)
            {
                ++var3;
            
                // More than 1000 links is treated as a cycle and gives no path.
                if (var3 > 1000)
                {
                    Log.Error("createEntityPath: loop detected!");
                    return null;
                }
            }

            PathPoint[] var5 = new PathPoint[var3];
            var4 = par0002;
            int var6 = var5.Length - 1;

            // Fills from the last slot backwards, so index 0 is the first point of the chain.
            for (var5[var6--] = var4; var4.previous != null; var5[var6--] = var4)
            {
                var4 = var4.previous;
            }

            return new PathEntity(var5);
        }
    }
}
