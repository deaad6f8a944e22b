/*
 * Finds a grid path of block cells for an entity with an A*-style search, returning the route to
 * the goal or to the closest cell reached. Calculate turns entity and goal positions into start,
 * goal and size points, then addToPath expands points taken from the Path queue. For each point,
 * getNeighbors fills the shared m_AdjacentPathPoints buffer with walking, ladder and wall-climb
 * moves, each tested by isFree against the block access. openPoint keeps one PathPoint per cell in
 * m_Points for the whole search, so costs and closed flags persist across expansions until the
 * next Calculate clears them.
 */
using System;
using UnityEngine;

namespace Legacy
{
    /// <summary>
    /// One instance runs one search at a time, since every Calculate clears the shared queue and
    /// point map.
    /// </summary>
    public class PathFinder
    {
        private IBlockAccess m_BlockAccess;
        private Path m_Path;
        private PathPointMap m_Points;
        /// <summary>
        /// Neighbor buffer reused by every expansion; one expansion adds at most 14 entries (4
        /// walking, 2 ladder, 8 wall-climb), and entries past the returned count are stale.
        /// </summary>
        private PathPoint[] m_AdjacentPathPoints;
        /// <summary>
        /// When false, a closed door anywhere in the entity's box makes isFree report the cell as
        /// blocked.
        /// </summary>
        private bool m_bCanOpenDoors;
        /// <summary>
        /// When true, isFree lets doors and windows through even if their block blocks movement.
        /// </summary>
        private bool m_BlockMovement;
        /// <summary>
        /// With m_bCanEnterDoors also set, isFree reports liquid as -1 and getBlockPath rejects
        /// such moves; Calculate turns this off for a search that starts in water.
        /// </summary>
        private bool m_WaterAsLand;
        /// <summary>
        /// Gates all liquid handling in isFree; without it liquid blocks are judged only by whether
        /// they block movement.
        /// </summary>
        private bool m_bCanEnterDoors;
        private bool m_CanClimbLadders;
        private bool m_CanClimbWalls;
        /// <summary>
        /// Set per search from _shouldBreakWalls; while true, blocked cells and jump-faced
        /// directions still yield moves, so the route can run through obstacles.
        /// </summary>
        private bool m_ShouldRecord;
        /// <summary>
        /// Shared delegate, created on the first Destruct and reused by later calls.
        /// </summary>
        private static Action<object> m_ReleasePointAction;

        public PathFinder(IBlockAccess _blockAccess, bool _bCanOpenDoors, bool _bBlockMovement, bool _bWaterAsLand, bool _bCanEnterDoors, bool _canClimbLadders, bool _bCanClimbWalls)
        {
            this.m_Path = new Path();
            this.m_Points = new PathPointMap();
            this.m_AdjacentPathPoints = new PathPoint[32];
            this.m_BlockAccess = _blockAccess;
            this.m_bCanOpenDoors = _bCanOpenDoors;
            this.m_BlockMovement = _bBlockMovement;
            this.m_WaterAsLand = _bWaterAsLand;
            this.m_bCanEnterDoors = _bCanEnterDoors;
            this.m_CanClimbWalls = _bCanClimbWalls;
            this.m_CanClimbLadders = _canClimbLadders;
        }

        /// <summary>
        /// Aims at the other entity's feet: its x and z position and the bottom of its bounding
        /// box.
        /// </summary>
        public PathEntity Calculate(EntityAlive _fromEntity, EntityAlive _toEntity, float _distance, bool _shouldBreakWalls)
        {
            return this.Calculate(_fromEntity, _toEntity.position.x, _toEntity.boundingBox.min.y, _toEntity.position.z, _distance, _shouldBreakWalls);
        }

        /// <summary>
        /// Adds 0.5 so the goal is the center of the given block cell.
        /// </summary>
        public PathEntity Calculate(EntityAlive _entity, int _x, int _y, int _z, float _distance, bool _shouldBreakWalls)
        {
            return this.Calculate(_entity, _x + 0.5f, _y + 0.5f, _z + 0.5f, _distance, _shouldBreakWalls);
        }

        /// <summary>
        /// Calls Release on every PathPoint held in m_Points.
        /// </summary>
        public void Destruct()
        {
            if (m_ReleasePointAction == null)
            {
                m_ReleasePointAction = new Action<object>(obj => (obj as PathPoint).Release());
            }

            Action<object> releaseAction = m_ReleasePointAction;
            this.m_Points.map(releaseAction);
        }

        /// <summary>
        /// Resets the queue and the point map first, so nothing from an earlier search is reused.
        /// </summary>
        private PathEntity Calculate(EntityAlive _entity, double _x, double _y, double _z, float _distance, bool _shouldBreakWalls)
        {
            this.m_Path.clearPath();
            this.m_Points.Clear();
            // Saved so the in-water case can clear m_WaterAsLand for this search and have it
            // restored before returning.
            bool waterAsLand = this.m_WaterAsLand;
            // Rounds the feet height to the nearest cell: min.y 64.4 gives 64, 64.6 gives 65.
            int y = GameUtils.Fastfloor(_entity.boundingBox.min.y + 0.5d);

            // Starting in water, the start is raised to the first non-liquid cell of the entity's
            // column: feet at 60.3 with liquid in cells 60 and 61 give y = 62.
            if (this.m_bCanEnterDoors && _entity.IsInWater()) {
                y = (int)_entity.boundingBox.min.y;

                int block = this.m_BlockAccess.GetBlock(GameUtils.Fastfloor(_entity.position.x), y, GameUtils.Fastfloor(_entity.position.z)).type;
                while (Block.list[block].blockMaterial.IsLiquid)
                {
                    y++;
                    block = this.m_BlockAccess.GetBlock(GameUtils.Fastfloor(_entity.position.x), y, GameUtils.Fastfloor(_entity.position.z)).type;
                }

                waterAsLand = this.m_WaterAsLand;
                // Turned off so isFree reports liquid as 2 rather than -1, letting the search move
                // through and out of the water.
                this.m_WaterAsLand = false;
            }
            else {
                y = GameUtils.Fastfloor(_entity.boundingBox.min.y + 0.5d);
            }
         

            // Start and goal come from openPoint with no target, so no distance limit applies to
            // them; both live in m_Points, and equal cells share one object.
            PathPoint start = this.openPoint(GameUtils.Fastfloor(_entity.boundingBox.min.x), y, GameUtils.Fastfloor(_entity.boundingBox.min.z), BlockFace.None, 0f, null, 0f);
            // The goal is shifted to the entity's min corner to match the start: x 10.5 with width
            // 0.6 gives floor(10.2) = 10.
            PathPoint target = this.openPoint(GameUtils.Fastfloor(_x - _entity.width / 2f), GameUtils.Fastfloor(_y), GameUtils.Fastfloor(_z - _entity.depth / 2f), BlockFace.None, 0f, null, 0f);
            // Used only as three cell counts, one more than each dimension and floored: width 0.6
            // and height 1.8 give 1 and 2.
            PathPoint size = PathPoint.Allocate(GameUtils.Fastfloor(_entity.width + 1.0f), GameUtils.Fastfloor(_entity.height + 1.0f), GameUtils.Fastfloor(_entity.depth + 1.0f));
            PathEntity path = this.addToPath(_entity, start, target, size, _distance, _shouldBreakWalls);
            // Restores the flag saved before the in-water case.
            this.m_WaterAsLand = waterAsLand;
            return path;
        }

        /// <summary>
        /// totalPathDistance is the cost so far, distanceToNext the straight-line estimate to the
        /// goal and distanceToTarget their sum, set as the queue key for new points. Returns the
        /// path to _target, else to the closest point reached, else null.
        /// </summary>
        private PathEntity addToPath(EntityAlive _entity, PathPoint _start, PathPoint _target, PathPoint _size, float _distance, bool _shouldBreakWalls)
        {
            _start.totalPathDistance = 0.0f;
            _start.distanceToNext = _start.distanceTo(_target);
            _start.distanceToTarget = _start.distanceToNext;
            _start.blockShiftModifier = Vector3.zero;
            this.m_ShouldRecord = _shouldBreakWalls;
            _start.isClimb = _entity.Climbing;

            if (_entity.Climbing)
            {
                _start.shouldYaw = true;
                _start.yaw = _entity.rotation.y;
            }

            // If the start cell is solid and blocks movement but the cell above is clear, the
            // start is lifted one unit; if it is air, a jump-faced block below shifts it sideways
            // only.
            BlockValue block = this.m_BlockAccess.GetBlock(_start.xCoord, _start.yCoord, _start.zCoord);
            if (block.type > 0) {
                Block blockType = Block.list[block.type];
                if (blockType.IsMovementBlocked(block, BlockFace.None)) {
                    int free = this.isFree(_entity, _start, _start.xCoord, _start.yCoord + 1, _start.zCoord, _size, BlockFace.None);
                    if (free == 1) {
                        _start.blockShiftModifier = new Vector3(0.0f, 1.0f, 0.0f);
                    }
                }
            }
            else {
                block = this.m_BlockAccess.GetBlock(_start.xCoord, _start.yCoord - 1, _start.zCoord);
                if (block.type > 0) {
                    Block blockType = Block.list[block.type];
                    BlockFaceFlag flags = blockType.JumpFaces(block, 0f);
                    if (flags != 0)
                    {
                        BlockFace face = BlockFaceFlags.ToBlockFace(flags);
                        _start.blockShiftModifier = blockType.StepMoveOffsetFromCenter(block, face, face, _entity.yaw);
                        _start.blockShiftModifier.y = 0.0f;
                    }
                }
                
            }

            this.m_Path.clearPath();
            this.m_Path.addPoint(_start);
            // Fallback end of a partial path if the goal is never dequeued.
            PathPoint closest = _start;

            while (!this.m_Path.isPathEmpty())
            {
                PathPoint current = this.m_Path.dequeue();

                // Reaching the goal ends the search at once with the full route.
                if (current.Equals(_target))
                {
                    return this.createEntityPath(_start, _target);
                }

                // Replaced only by a point strictly nearer the goal or, while it is still the
                // start, by one nearer on the horizontal plane, so a search that cannot gain
                // height still returns some progress.
                if (current.distanceTo(_target) < closest.distanceTo(_target))
                {
                    closest = current;
                }
                else if ((closest == _start) && current.distanceToXZ(_target) < closest.distanceToXZ(_target))
                {
                    closest = current;
                }

                // Marks the point closed: openPoint returns null for it from now on, so it is
                // never offered as a neighbor again.
                current.isFirst = true;
                int count = this.getNeighbors(_entity, current, _size, _target, _distance);

                for (int i = 0; i < count; ++i)
                {
                    PathPoint neighbor = this.m_AdjacentPathPoints[i];
                    // Cost of reaching the neighbor through current; the neighbor is updated only
                    // when new or when this route is strictly cheaper.
                    float distance = current.totalPathDistance + current.distanceTo(neighbor);

                    if (!neighbor.isAssigned() || distance < neighbor.totalPathDistance)
                    {
                        neighbor.previous = current;
                        neighbor.totalPathDistance = distance;
                        neighbor.distanceToNext = neighbor.distanceTo(_target);

                        // A point already queued gets its key changed in place; a new one gets its
                        // key set and is added.
                        if (neighbor.isAssigned())
                        {
                            this.m_Path.changeDistance(neighbor, neighbor.totalPathDistance + neighbor.distanceToNext);
                        }
                        else {
                            neighbor.distanceToTarget = neighbor.totalPathDistance + neighbor.distanceToNext;
                            this.m_Path.addPoint(neighbor);
                        }
                    }
                }
            }

            // Queue exhausted without the goal: null if no point got nearer than the start, else a
            // partial path ending at the closest point.
            if (closest == _start)
            {
                return null;
            }
            else {
                return this.createEntityPath(_start, closest);
            }
        }

        /// <summary>
        /// Each helper appends from the running count and returns the new count, so moves are
        /// ordered walking, then ladder, then wall.
        /// </summary>
        private int getNeighbors(EntityAlive _entity, PathPoint _current, PathPoint _size, PathPoint _target, float _distance)
        {
            int count = 0;
            count = this.getHorizontalNeighbors(count, _entity, _current, _size, _target, _distance);

            if (this.m_CanClimbLadders)
            {
                count = this.getLadderNeighbors(count, _entity, _current, _size, _target, _distance);
            }

            if (this.m_CanClimbWalls)
            {
                count = this.getWallNeighbors(count, _entity, _current, _size, _target, _distance);
            }

            return count;
        }

        /// <summary>
        /// Offers one walking move per horizontal direction, using the block at the middle of the
        /// entity's footprint to decide which directions to try and whether stepping up is allowed.
        /// </summary>
        private int getHorizontalNeighbors(int _count, EntityAlive _entity, PathPoint _current, PathPoint _size, PathPoint _target, float _distance)
        {
            int stepUp = 0;

            // stepUp is the allowed step-up: one cell, and only if the space above the current point
            // is clear for the entity's size.
            if (this.isFree(_entity, _current, _current.xCoord, _current.yCoord + 1, _current.zCoord, _size, BlockFace.None) == 1)
            {
                stepUp = 1;
            }

            // Middle column of the footprint: size 3 gives +1 on x and z, size 1 gives +0.
            Vector3i localOffset = new Vector3i(_current.xCoord + _size.xCoord / 2, _current.yCoord, _current.zCoord + _size.zCoord / 2);

            BlockValue block = this.m_BlockAccess.GetBlock(localOffset.x, localOffset.y, localOffset.z);
            Block blockType = Block.list[block.type];
            
            // Stepping up survives only when the space above is free and, if the center block has
            // jump faces, its step height is at most 1; otherwise stepUp drops to 0.
            bool waterBlocked = stepUp > 0;
            BlockFaceFlag centerOpenFaceFlags = blockType.JumpFaces(block, _entity.yaw);

            if (centerOpenFaceFlags != 0)
            {
                waterBlocked = waterBlocked && blockType.GetStepHeight(block, BlockFace.None) <= 1f;
            }

            if (!waterBlocked)
            {
                stepUp = 0;
            }

            // Get front sides
            bool faceNorth = (centerOpenFaceFlags & BlockFaceFlag.North) == BlockFaceFlag.North;
            bool faceSouth = (centerOpenFaceFlags & BlockFaceFlag.South) == BlockFaceFlag.South;
            bool faceEast = (centerOpenFaceFlags & BlockFaceFlag.East) == BlockFaceFlag.East;
            bool faceWest = (centerOpenFaceFlags & BlockFaceFlag.West) == BlockFaceFlag.West;

            // NORTH
            if (waterBlocked || !faceNorth || this.m_ShouldRecord) {
                // A direction whose face is set in the center block's jump faces is skipped unless
                // stepping up is allowed or recording is on; the same rule holds for all four
                // directions.
                _count = this.makeMove(_count, _entity, _current, blockType, block, _current.xCoord, _current.yCoord, _current.zCoord + 1, _size, stepUp, _target, _distance, BlockFace.North);
            }

            // SOUTH
            if (waterBlocked || !faceSouth || this.m_ShouldRecord) {
                _count = this.makeMove(_count, _entity, _current, blockType, block, _current.xCoord, _current.yCoord, _current.zCoord - 1, _size, stepUp, _target, _distance, BlockFace.South);
            }

            // EAST
            if (waterBlocked || !faceEast || this.m_ShouldRecord) {
                _count = this.makeMove(_count, _entity, _current, blockType, block, _current.xCoord + 1, _current.yCoord, _current.zCoord, _size, stepUp, _target, _distance, BlockFace.East);
            }

            // WEST
            if (waterBlocked || !faceWest || this.m_ShouldRecord) {
                _count = this.makeMove(_count, _entity, _current, blockType, block, _current.xCoord - 1, _current.yCoord, _current.zCoord, _size, stepUp, _target, _distance, BlockFace.West);
            }

            return _count;
        }

        /// <summary>
        /// Appends the point getBlockPath gives for the cell, if any; a rejected move leaves the
        /// count unchanged.
        /// </summary>
        private int makeMove(int _count, EntityAlive _entity, PathPoint _current, Block _blockType, BlockValue _block, int x, int y, int z, PathPoint _size, int _stepUp, PathPoint _target, float _distance, BlockFace face)
        {
           
            PathPoint point = this.getBlockPath(_entity, _current, _blockType, _block, x, y, z, _size, _stepUp, face, _target, _distance);

            if (point != null)
            {
                this.m_AdjacentPathPoints[_count++] = point;
            }

            return _count;
        }

        /// <summary>
        /// try to climb up or down ladders
        /// </summary>
        private int getLadderNeighbors(int _count, EntityAlive _entity, PathPoint _current, PathPoint _size, PathPoint _target, float _distance)
        {
            _count = this.getLadderSideMoves(_count, _entity, _current, _size, _target, _distance);
            return _count;
        }

        /// <summary>
        /// Needs a column of at least two ladder cells from the current height, each with room for
        /// the entity. With 3 such cells the count becomes 4 and heights 4 and 3 above current are
        /// tried, each only if a side cell there is free.
        /// </summary>
        private int getLadderSideMoves(int _count, EntityAlive _entity, PathPoint _current, PathPoint _size, PathPoint _target, float _distance)
        {
            int ladders = this.getNumberOfOpenSpaces(_entity, _current, _current.xCoord, _current.yCoord, _current.zCoord, 1, _size, true);

            if (ladders < 2)
            {
                return _count;
            }

            ladders++;

            //find yaw orientation of ladder
            float ladderYaw = 0.0f;
            
            // Yaw comes from the jump faces of the ladder block at the current cell; air leaves it
            // at 0.
            BlockValue ladderBlock = this.m_BlockAccess.GetBlock(_current.xCoord, _current.yCoord, _current.zCoord);
            if (ladderBlock.type > 0) {
                Block ladderBlockType = Block.list[ladderBlock.type];
                BlockFaceFlag faces = ladderBlockType.JumpFaces(ladderBlock, 0f);

                ladderYaw = BlockFaceFlags.YawForDirection(BlockFaceFlags.ToBlockFace(faces));
            }

            for (int i = 0; i < 2; ++i)
            {
                int height = ladders - i;

                if (this.validFaceForPos(_entity, _current, _current.xCoord, _current.yCoord + height, _current.zCoord, _size) == true) {
                    // Same x and z as current; openPoint still rejects it if closed or too far
                    // from the goal.
                    PathPoint point = this.openPoint(_current.xCoord, _current.yCoord + height, _current.zCoord, BlockFace.None, 0.0f, _target, _distance);
                    if (point != null) {
                        point.isClimb = true;
                        point.shouldYaw = true;
                        point.yaw = ladderYaw;
                        this.m_AdjacentPathPoints[_count++] = point;
                    }
                }
            }

            return _count;
        }

        /// <summary>
        /// True when any of the four side cells at this height is free (isFree returns 1), tested
        /// north, south, east then west; the first hit ends the checks.
        /// </summary>
        private bool validFaceForPos(EntityAlive _entity, PathPoint _current, int _x, int _y, int _z, PathPoint _size)
        {
            if (this.isFree(_entity, _current, _x, _y, _z + 1, _size, BlockFace.North) == 1) {
                return true;
            }
            else if (this.isFree(_entity, _current, _x, _y, _z - 1, _size, BlockFace.South) == 1) {
                return true;
            }
            else if (this.isFree(_entity, _current, _x + 1, _y, _z, _size, BlockFace.East) == 1) {
                return true;
            }
            else {
                return this.isFree(_entity, _current, _x - 1, _y, _z, _size, BlockFace.West) == 1;
            }

        }

        /// <summary>
        /// Counts consecutive matching blocks from the start cell in steps of _step, stopping at
        /// the first miss or after 1000. With _ladders a match is a ladder with room for the entity;
        /// otherwise a non-liquid multi-block. Air always ends the count.
        /// </summary>
        private int getNumberOfOpenSpaces(EntityAlive _entity, PathPoint _current, int _x, int _y, int _z, int _step, PathPoint _size, bool _ladders)
        {
            int count = 0;

            Vector3i localOffset = new Vector3i(_x, _y, _z);
            for (int i = 0; i < 1000; ++i)
            {
                // _step is 1 at every call here, so the scan runs upward from _y.
                int y = _y + i * _step;
                localOffset.y = y;
                BlockValue block = this.m_BlockAccess.GetBlock(_x, y, _z);
                int type = block.type;

                bool isBlock = type > 0;

                if (isBlock)
                {
                    Block blockType = Block.list[type];

                    if (_ladders) {
                        if (!blockType.IsLadder())
                        {
                            isBlock = false;
                        } 
                        else if (this.isFree(_entity, _current, _x, y, _z, _size, BlockFace.None) != 1) {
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

                ++count;
            }

            return count;
        }

        /// <summary>
        /// Tries a climb against each of the four adjacent columns; each can add up to two points.
        /// </summary>
        private int getWallNeighbors(int _count, EntityAlive _entity, PathPoint _current, PathPoint _size, PathPoint _target, float _distance)
        {
            _count = this.getWallMoves(_count, _entity, _current, _current.xCoord, _current.yCoord, _current.zCoord + 1, _size, _target, _distance, BlockFace.North);
            _count = this.getWallMoves(_count, _entity, _current, _current.xCoord, _current.yCoord, _current.zCoord - 1, _size, _target, _distance, BlockFace.South);
            _count = this.getWallMoves(_count, _entity, _current, _current.xCoord + 1, _current.yCoord, _current.zCoord, _size, _target, _distance, BlockFace.East);
            _count = this.getWallMoves(_count, _entity, _current, _current.xCoord - 1, _current.yCoord, _current.zCoord, _size, _target, _distance, BlockFace.West);
            return _count;
        }

        /// <summary>
        /// Counts solid, non-liquid, movement-blocking blocks upward from the current height in the
        /// adjacent column; under 2 adds nothing. Otherwise the count plus one and the count itself
        /// are the heights tried above the current cell: a wall 2 high gives 3 and 2. Points stay
        /// on the current x and z, facing the wall through the yaw of face.
        /// </summary>
        private int getWallMoves(int _count, EntityAlive _entity, PathPoint _current, int _x, int _y, int _z, PathPoint _size, PathPoint _target, float _distance, BlockFace face)
        {
            int walls = this.getNumberOfOpenSpaces(_entity, _current, _x, _y, _z, 1, _size, false);

            if (walls < 2)
            {
                return _count;
            }

            //reach for wall and go up it
            walls++;

            for (int i = 0; i < 2; ++i)
            {
                int height = walls - i;

                if (this.validFaceForPos(_entity, _current, _current.xCoord, _current.yCoord + height, _current.zCoord, _size) == true) {
                    PathPoint point = this.openPoint(_current.xCoord, _current.yCoord + height, _current.zCoord, BlockFace.None, 0.0f, _target, _distance);

                    if (point != null) {
                        point.isClimb = true;
                        point.shouldYaw = true;
                        point.yaw = BlockFaceFlags.YawForDirection(face);
                        this.m_AdjacentPathPoints[_count++] = point;
                    }
                }
            }

            return _count;
        }

        private PathPoint getBlockPath(EntityAlive _entity, PathPoint _current, Block meBlockType, BlockValue _block, int _x, int _y, int _z, PathPoint _size, int _stepUp, BlockFace stepOverFace, PathPoint _target, float _distance)
        {
            PathPoint point = null;
            // isFree results used here: 1 free, 2 free with liquid, 0 blocked, -1 liquid while
            // water counts as land.
            int free = this.isFree(_entity, _current, _x, _y, _z, _size, stepOverFace);

            // A cell free only because of liquid is taken as is, with no step-up or fall checks.
            if (free == 2) {
                return this.getDoorBlockPath(_entity, _current, meBlockType, _block, _x, _y, _z, _size, stepOverFace, _target, _distance);
            }
            else
            {
                bool mayFall = true;

                // Recording opens the cell even when it is blocked.
                if (free == 1 || this.m_ShouldRecord)
                {
                    point = this.getDoorBlockPath(_entity, _current, meBlockType, _block, _x, _y, _z, _size, stepOverFace, _target, _distance);

                    // A point whose block gives an upward shift is a step: it needs the cell above
                    // clear, and it turns off both the extra step-up and falling.
                    if (point != null && point.blockShiftModifier.y > 0.0f) {
                        if (this.isFree(_entity, _current, _x, _y + 1, _z, _size, BlockFace.None) != 1) {
                            point = null;
                        }

                        _stepUp = 0;
                        mayFall = false;
                    }
                }

                // Before any upward move, a block above the current cell with a jump face on its
                // bottom or toward the move stops it; in recording mode the point is kept with its
                // shift cleared instead.
                if ((point != null && point.blockShiftModifier.y > 0.0f || point == null && _stepUp > 0))
                {
                    BlockValue blockAbove = this.m_BlockAccess.GetBlock(_current.xCoord, _current.yCoord + 1, _current.zCoord);
                    int typeAbove = blockAbove.type;

                    if (typeAbove > 0) {
                        Block blockTypeAbove = Block.list[typeAbove];
                        BlockFaceFlag faces = blockTypeAbove.JumpFaces(blockAbove, _entity.yaw);
                        faces &= BlockFaceFlag.Bottom | BlockFaceFlags.FromBlockFace(stepOverFace);

                        if (faces != 0) {
                            if (this.m_ShouldRecord) {
                                if (point != null) {
                                    point.blockShiftModifier = Vector3.zero;
                                }
                            }
                            else {
                                point = null;
                                _stepUp = 0;
                            }
                        }
                    }
                }

                // Plain step-up: with no point yet, tries the same column stepUp cells higher (0
                // or 1 here) if the entity fits there, and moves _y with it.
                if (point == null && _stepUp > 0 && free != -3 && free != -4 && this.isFree(_entity, _current, _x, _y + _stepUp, _z, _size, stepOverFace) == 1) {
                    point = this.getDoorBlockPath(_entity, _current, meBlockType, _block, _x, _y + _stepUp, _z, _size, stepOverFace, _target, _distance);
                    _y += _stepUp;
                }

                // Lowers the point while the cell below is free, accepting drops of up to 3 cells:
                // with solid ground at y-4 the loop runs three times and returns the point at y-3,
                // while a fourth free cell returns null.
                if (point != null && mayFall == true)
                {
                    int fallen = 0;
                    free = 0;

                    while (_y > 0)
                    {
                        free = this.isFree(_entity, _current, _x, _y - 1, _z, _size, BlockFace.None);

                        // When water counts as land, liquid in the cell below rejects the move.
                        if (this.m_WaterAsLand && free == -1) {
                            return null;
                        }

                        if (free != 1)
                        {
                            break;
                        }

                        fallen++;

                        if (fallen >= 4)
                        {
                            return null;
                        }

                        _y--;

                        // Re-opens the point at each lower cell with BlockFace.None, so its shift
                        // is recomputed there.
                        if (_y > 0) {
                            point = this.getDoorBlockPath(_entity, _current, meBlockType, _block, _x, _y, _z, _size, BlockFace.None, _target, _distance);
                        }
                    }

                    if (free == -2)
                    {
                        return null;
                    }
                }

                return point;
            }
        }

        /// <summary>
        /// Chooses which block gives the point's shift: if the current cell's block has a jump face
        /// toward the move, the shift comes from that block, entered by _face and left by its
        /// opposite; otherwise from the destination block, entered and left through the opposite
        /// face.
        /// </summary>
        private PathPoint getDoorBlockPath(EntityAlive _entity, PathPoint _current, Block _blockType, BlockValue _block, int _x, int _y, int _z, PathPoint _size, BlockFace _face, PathPoint _target, float _distance)
        {
            BlockFaceFlag bfFlags = _blockType.JumpFaces(_block, _entity.yaw);

            if ((bfFlags & BlockFaceFlags.FromBlockFace(_face)) != 0) {
                
                return this.openPoint(_x, _y, _z, _current.xCoord, _current.yCoord, _current.zCoord, _face, BlockFaceFlags.OppositeFace(_face), _entity.yaw, _target, _distance);
            }

            return this.openPoint(_x, _y, _z, BlockFaceFlags.OppositeFace(_face), _entity.yaw, _target, _distance);
        }

        /// <summary>
        /// Uses the destination cell's own block for the shift, entered and left through _face.
        /// </summary>
        private PathPoint openPoint(int _x, int _y, int _z, BlockFace _face, float _yaw, PathPoint _target, float _distance)
        {
            return this.openPoint(_x, _y, _z, _x, _y, _z, _face, _face, _yaw, _target, _distance);
        }

        /// <summary>
        /// Returns the one point for a cell, creating it on first use. Gives null for a closed
        /// cell, or when a target is given and the cell is _distance or farther from it, so the
        /// search only spreads within that radius of the target. _blockX to _blockZ name the block
        /// whose shape gives the shift.
        /// </summary>
        private PathPoint openPoint(int _x, int _y, int _z, int _blockX, int _blockY, int _blockZ, BlockFace _fromFace, BlockFace _toFace, float _yaw, PathPoint _target, float _distance)
        {
            // The same cell always maps to the same object during a search, so costs and the
            // closed flag carry over between offers.
            int hash = PathPoint.makeHash(_x, _y, _z);
            PathPoint point = (PathPoint)this.m_Points.Get(hash);

            if (point == null)
            {
                point = PathPoint.Allocate(_x, _y, _z);
                this.m_Points.Put(hash, point);
            }

            if (point.isFirst)
            {
                return null;
            }
            else if (_target != null && point.distanceTo(_target) >= _distance)
            {
                return null;
            }
            else {
                // The shift is recomputed on every offer: zero for air, a step offset when the
                // block has a jump face on _fromFace, else a lift by the block's step height.
                point.blockShiftModifier = Vector3.zero;
                BlockValue block = this.m_BlockAccess.GetBlock(_blockX, _blockY, _blockZ);
                int blockType = block.type;

                if (blockType > 0) {
                    Block shiftBlock = Block.list[blockType];
                    BlockFaceFlag flags = shiftBlock.JumpFaces(block, _yaw) & BlockFaceFlags.FromBlockFace(_fromFace);

                    if (flags != 0) {
                        point.blockShiftModifier = shiftBlock.StepMoveOffsetFromCenter(block, _fromFace, _toFace, _yaw);
                    }
                    else {
                        point.blockShiftModifier = new Vector3(0.0f, shiftBlock.GetStepHeight(block, BlockFace.None), 0.0f);
                    }
                }


                return point;
            }
        }

        /// <summary>
        /// Tests whether the entity's box fits with its base cell at (_x,_y,_z). Returns 0 when
        /// blocked, 1 when free, 2 when free but liquid was seen, and -1 at the first liquid while
        /// both m_WaterAsLand and m_bCanEnterDoors are set. The opposite of excludeFace is the face
        /// stepped over at the center cell.
        /// </summary>
        private int isFree(EntityAlive _entity, PathPoint _current, int _x, int _y, int _z, PathPoint _size, BlockFace excludeFace)
        {
            bool liquid = false;
            BlockFace stepOverFace = BlockFaceFlags.OppositeFace(excludeFace);

            Vector3 startingPosition = new Vector3(_current.xCoord, _current.yCoord, _current.zCoord);
            // Half-width in cells, rounded up: size 1 gives 0 (one column), sizes 2 and 3 give 1
            // (three columns).
            int xOffset = (int)Math.Floor((_size.xCoord - 1) / 2d + 0.5);

            int zOffset = (int)Math.Floor((_size.zCoord - 1) / 2d + 0.5);
            
            for (int xx = _x - xOffset; xx < _x + xOffset + 1; xx++)
            {
                // Marks the sides of this column that face other columns of the box: West except
                // on the westmost, East except on the eastmost.
                BlockFaceFlag westBlockFaceFlag = BlockFaceFlag.None;
                
                if (xx > _x - xOffset)
                {
                    westBlockFaceFlag |= BlockFaceFlag.West;
                }

                if (xx < _x + xOffset)
                {
                    westBlockFaceFlag |= BlockFaceFlag.East;
                }

                for (int yy = _y; yy < _y + _size.yCoord; ++yy)
                {
                    BlockFaceFlag bottomBlockFaceFlag = BlockFaceFlag.None;
                    
                    if (yy > _y)
                    {
                        bottomBlockFaceFlag |= BlockFaceFlag.Bottom;
                    }

                    // Top is set on every row, since yy always stays below _y + size.y inside the
                    // loop.
                    if (yy < _y + _size.yCoord)
                    {
                        bottomBlockFaceFlag |= BlockFaceFlag.Top;
                    }

                    
                    for (int zz = _z - zOffset; zz < _z + zOffset + 1; ++zz)
                    {
                        BlockFaceFlag northBlockFaceFlag = BlockFaceFlag.None;
                      
                        if (zz > _z - zOffset)
                        {
                            northBlockFaceFlag |= BlockFaceFlag.South;
                        } 
                      
                        if (zz < _z + zOffset)
                        {
                            northBlockFaceFlag |= BlockFaceFlag.North;
                        }

                        BlockValue block = this.m_BlockAccess.GetBlock(xx, yy, zz);
                        int blockType = block.type;

                        if (blockType <= 0) {
                            continue;
                        }

                        Block blockClass = Block.list[blockType];
                        // Center is the target column at the current point's height, not at _y.
                        bool isCenter = xx == _x && yy == _current.yCoord && zz == _z;
                        BlockFaceFlag cw = BlockFaceFlag.None;

                        // For a directional move, faces toward other box cells plus the front
                        // sides relative to the current point are checked against the block's jump
                        // faces, and any overlap blocks the cell.
                        if (stepOverFace != BlockFace.None) { 
                            cw = westBlockFaceFlag | northBlockFaceFlag;
                            cw |= BlockFaceFlags.FrontSidesFromPosition(new Vector3i(xx, yy, zz), startingPosition);

                            if (cw != 0) {
                                BlockFaceFlag blockTypeCheckFaces = blockClass.JumpFaces(block, _entity.yaw) & cw;

                                //If one of the front faces is on the current center stepover position, don't include it in the check
                                if (isCenter)
                                {
                                    // cw loses the face too, so the movement test below also
                                    // ignores it at the center.
                                    blockTypeCheckFaces &= ~(BlockFaceFlags.FromBlockFace(stepOverFace));
                                    cw &= ~(BlockFaceFlags.FromBlockFace(stepOverFace));
                                }

                                if (blockTypeCheckFaces != 0) {
                                    return 0;
                                }
                            }                            
                        }

                        //ignore ladders
                        if (blockClass.IsLadder())
                        {
                            continue;
                        }

                        // Liquid only marks the result as 2 and still goes on to the movement
                        // test; with water counted as land it ends the test at once with -1.
                        if (blockClass.blockMaterial.IsLiquid && this.m_bCanEnterDoors)
                        {
                            if (!this.m_WaterAsLand)
                            {
                                liquid = true;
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

                        // A cell blocks unless its block lets movement through the faces in cw, or
                        // m_BlockMovement lets doors and windows through.
                        if (!blockClass.IsMovementBlocked(block, cw) || this.m_BlockMovement && (Block.list[blockType].HasTag(BlockTags.Door) || Block.list[blockType].HasTag(BlockTags.Window)))
                        {
                            continue;
                        }

                        return 0;
                    }
                }
            }

            // Reached only when no cell blocked, so liquid turns a free result into 2.
            return liquid ? 2 : 1;
        }

        /// <summary>
        /// The first pass counts the previous links back from _end; the second fills the array from
        /// the back, so index 0 is the chain's first point: an end with one previous point A gives
        /// length 2 and [A, end]. A chain over 1000 is logged and gives null, which ends a walk
        /// over a cycle.
        /// </summary>
        private PathEntity createEntityPath(PathPoint _start, PathPoint _end)
        {
            int length = 1;
            PathPoint point;

            for (point = _end; point.previous != null; point = point.previous)
            {
                ++length;
            
                if (length > 1000)
                {
                    Log.Error("createEntityPath: loop detected!");
                    return null;
                }
            }

            PathPoint[] points = new PathPoint[length];
            point = _end;
            int index = points.Length - 1;

            for (points[index--] = point; point.previous != null; points[index--] = point)
            {
                point = point.previous;
            }

            return new PathEntity(points);
        }
    }
}
