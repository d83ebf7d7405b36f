/*
 * Builds a land-and-water tile map by scattering circles over a width-by-height grid, pushing them
 * apart until they barely overlap, linking nearby circles into a graph, growing islands across
 * that graph, carving lakes, then drawing the result into per-tile water flags and landmass
 * indexes. GenerateNewMap runs Init, calls Tick until the state reaches Finished, then calls
 * WriteMap; Update does the same with one Tick per frame. Tick moves through ResolvingCircles,
 * BuildGrid, PickIslands, MakeLakes and PruneTinyIslands to Finished. Circles live in the parallel
 * arrays islandRadii and islandPos, and each Node points into them through posIdx while carrying
 * island marks that later steps read and overwrite.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class MapGenTest : MonoBehaviour {



	enum State {
		ResolvingCircles,
		BuildGrid,
		PickIslands,
		Rasterize,
		MakeLakes,
		Finished,
		PruneTinyIslands,
	}
	State state;

	int gridWidth;
	int gridHeight;

	/// <summary>
	/// Cleared when Update regenerates and set after Update writes the finished map, so a finished
	/// map is written only once per generation there.
	/// </summary>
	bool written;


	int numIslands;
	/// <summary>
	/// Starts at the desired tile count; each claimed circle subtracts its area, and dropping below
	/// zero ends island growth.
	/// </summary>
	float remainingMapArea;

	/// <summary>
	/// Counts Tick calls since Init; circle resolving gives up after 250.
	/// </summary>
	int ticks;

	int claimTries;
	int islandIdx;


	/// <summary>
	/// One radius and one position per circle, indexed by Node.posIdx; positions use x and z with y
	/// left at 0.
	/// </summary>
	float[] islandRadii;
	Vector3[] islandPos;


	public MinMax riverRadiusPunch;
	public MinMax edgeHoleRadius;
	/// <summary>
	/// Added to every circle radius when land is drawn and when claimed area is charged, so land is
	/// wider than the resolved circles.
	/// </summary>
	public float inflateRadiiForRaster = 2;


	/// <summary>
	/// Compared in PruneTinyIslands against the sum of pi/2 * r * r over an island's nodes.
	/// </summary>
	public float minIslandArea = 64;
	/// <summary>
	/// Base area of a circle before GetCircleMul scales it.
	/// </summary>
	public float minCircleArea = 80;


	/// <summary>
	/// Graph vertex for one circle; islandID is the owning island or -1 for water, and
	/// islandIDAdjacent is the last island that claimed this node or one of its neighbors, or -1.
	/// </summary>
	class Node {

		public int posIdx = -1;
		public List<Node> edges = new List<Node>();

		public int islandID = -1;
		public int islandIDAdjacent = -1;
		/// <summary>
		/// Lets the WriteMap flood fill skip edges to nodes it has already processed.
		/// </summary>
		public bool allEdgesRasterized;


		/// <summary>
		/// Set by FloodFillConnectivity and cleared per island by ResetConnectivityTest.
		/// </summary>
		public bool connectivityMarked;


		/// <summary>
		/// Stops river walks from revisiting a node; nodes made by BuildGraph start false.
		/// </summary>
		public bool visitedForRiver;
	}

	ArrayExt<Node> nodes = new ArrayExt<Node>(1000);
	/// <summary>
	/// Per island, the nodes MakeLakes took away from it; WriteMap starts rivers from them.
	/// </summary>
	List< List<Node> > lakeNodes = new List< List<Node> >();
	/// <summary>
	/// One node list per island, indexed by island ID until PruneTinyIslands removes entries.
	/// </summary>
	List< List<Node> > islandNodes = new List< List<Node> >();
	/// <summary>
	/// Per-island chance of trying a claim on its turn, with a matching flag that turns false after
	/// a failed claim and is not set back to true.
	/// </summary>
	List<float> islandGrowChance = new List<float>();
	List<bool> islandGrowSuccess = new List<bool> ();

	ArrayExt<int> unclaimedIslands = new ArrayExt<int> (1000);


	void Start() {
		

	}

	/// <summary>
	/// Runs the whole pipeline in one call; both arrays need at least w*h entries, and waterTiles
	/// comes back as a new array because WriteMap reassigns it through the ref.
	/// </summary>
	public void GenerateNewMap( int w, int h, ref bool[] waterTiles, ref int[] landmassIdx, int estimatedUsuableTiles, int islandCount ) {
		
		Init( w,h, estimatedUsuableTiles, islandCount );

		while( state != State.Finished ) {
			Tick();
		}
		WriteMap( ref waterTiles, ref landmassIdx );
	}

	/// <summary>
	/// Rolls below 4 give 1, 4 to 6 give 1.5, 7 and 8 give 2, 9 gives 3, anything else 1.
	/// </summary>
	public float GetCircleMul() {
		int roll = SRand.Range( 0, 10 );
		if( roll < 4 )
			return 1;
		if( roll >= 4 && roll < 7 )
			return 1.5f;
		if( roll >= 7 && roll < 9 )
			return 2;
		if( roll == 9 )
			return 3;
		return 1;
	}

	/// <summary>
	/// Resets the stage machine and places random circles. The count comes from subtracting each
	/// random circle's bounding square from the map area until it is used up, and the radii are
	/// rolled again afterwards, so count and sizes are only loosely matched. Since r = sqrt(2a/pi),
	/// each circle's true area is 2a: with area 80 and multiplier 1, r is about 7.14 and its square
	/// is about 204, so a 105x105 map of 11025 gives about 54 circles if every roll is 1.
	/// </summary>
	void Init( int w, int h, int desiredTiles, int islandCount ) {

		numIslands = islandCount;
		remainingMapArea = desiredTiles;

		state = State.ResolvingCircles;
		nodes.Clear();
		islandNodes.Clear();

		gridWidth = w;
		gridHeight = h;
		ticks = 0;

		//Create initial circles
		float mapSize = gridWidth*gridHeight;

		int numCircles = 0;

		//Estimate how many circles fit
		float fakeArea = mapSize;
		while( fakeArea > 0 ) {
			float a = minCircleArea * GetCircleMul();
			float estR = Mathf.Sqrt( 2 * a / Mathf.PI );
			fakeArea -= (2*estR)*(2*estR);
			numCircles++;
		}

		islandRadii = new float[numCircles];
		islandPos = new Vector3[islandRadii.Length];
		for( int i = 0; i < islandPos.Length; i++ ) {
			// Centers start anywhere in the grid; circles may hang off the edge until
			// ResolvingCircles pulls them in.
			islandPos[i] = new Vector3( SRand.Range(0f,gridWidth), 0, SRand.Range(0f,gridHeight) );
		}

		float remainingSpaceInMap = mapSize - (islandPos.Length-1) * minCircleArea;

		for( int i = 0; i < numCircles; i++ ) {
			float a = minCircleArea * GetCircleMul();
			islandRadii[i] = Mathf.Sqrt( 2 * a / Mathf.PI );
			remainingSpaceInMap -= a;
		}
	}

	/// <summary>
	/// Tick runs before anything else and returns at once until the first Init. Pressing M or N
	/// restarts a 105x105 map with 5000 usable tiles and a random island count, then one Tick per
	/// frame spreads generation over frames, and the map is written once into throwaway local
	/// arrays.
	/// </summary>
	void Update() {
		//Regenerate
		if( Input.GetKeyDown( KeyCode.M ) ) {
			int cntislands = SRand.Range(1,7);
			Init ( 105,105, 5000, cntislands );
			written = false;
		}

		//Regenerate
		if( Input.GetKeyDown( KeyCode.N ) ) {
			int cntislands = SRand.Range(1,7);
			Init( 105,105, 5000, cntislands );
			written = false;
		}

		Tick();


		if( state == State.Finished && !written ) {
			bool[] waterTiles = new bool[gridWidth * gridHeight];
			int[] lmIdx = new int[gridWidth * gridHeight];
			WriteMap( ref waterTiles, ref lmIdx );
			written = true;
		}
	}

	void Tick() {
		
		// islandPos stays null until Init first runs.
		if( islandPos == null )
			return;

		ticks++;
		Vector3 BoxMin = Vector3.zero;
		// Circles are kept inside a box one tile larger than the grid on the far sides.
		Vector3 BoxMax = new Vector3( gridWidth+1, 0, gridHeight+1 );

		//Simulation
		switch( state ) {
		case State.ResolvingCircles:
			// Tracks the deepest overlap this tick; starting at 1 means it stays positive when
			// nothing overlaps.
			float minDist = 1;

			//Pair Circles
			for( int i = 0; i < islandPos.Length; i++ ) {
				for( int j = 0; j < islandPos.Length; j++ ) {
					if( i == j )
						continue;
					float differencex = islandPos[i].x - islandPos[j].x;
					float differencez = islandPos[i].z - islandPos[j].z;
					float distance = Mathf.Sqrt( differencex*differencex + differencez*differencez );
					// Negative means the circles intersect: centers 10 apart with radii 7 and 5
					// give -2.
					float overlap = distance - (islandRadii[i]+islandRadii[j]);
					if( overlap < 0 ) {
						if( overlap < minDist )
							minDist = overlap;
						//Move circls fully apart
						//Bias towards direction that's already set
						Vector3 moveDir = new Vector3( SRand.Range(-1f,1f), 0, SRand.Range(-1f,1f) ).normalized;
						// With coincident centers the random direction is kept, since the
						// difference has no direction.
						if( distance > 0 ) {
							moveDir.x = differencex/distance;
							moveDir.z = differencez/distance;
						}
						// moveDir points from j to i and amt is negative, so i moves away from j
						// and j away from i by half the overlap each; an overlap of -2 moves both
						// by 1, leaving them just touching. Every pair is visited twice per tick,
						// the second time with updated positions.
						float amt = overlap * 0.5f;
						islandPos[i].x += -moveDir.x * amt;
						islandPos[i].z += -moveDir.z * amt;
						islandPos[j].x += moveDir.x * amt;
						islandPos[j].z += moveDir.z * amt;
					}
				}

				//Testing torwards full containment in a way that can't fail.
				Vector3 closestPoint = Mathff.ClosestPointOnBoxXZ( BoxMin, BoxMax, islandPos[i] );
				float dist = Mathff.Dist( closestPoint, islandPos[i] );
				if( !Mathff.BoxContains( BoxMin,BoxMax,islandPos[i] ) ) {
					Vector3 moveDir = (closestPoint - islandPos[i]).normalized;
					islandPos[i] += moveDir * (islandRadii[i]+dist);
				}
				else if( dist < islandRadii[i] ) {
					Vector3 moveDir = (islandPos[i] - closestPoint).normalized;
					if( dist <= 0 )
						moveDir = ((BoxMin+BoxMax)*0.5f - islandPos[i]).normalized;


					islandPos[i] += moveDir * (islandRadii[i]-dist);
				}
			}
			//If no circles overlapping for a while(some recovery)
			if( minDist > -0.01f || ticks > 250 ) {
				state = State.BuildGrid;
			}
			break;
		case State.BuildGrid:
			
			BuildGraph();
			state = State.PickIslands;
			islandNodes.Clear();
			islandGrowChance.Clear();
			islandGrowSuccess.Clear();
			for( int i = 0; i < numIslands; i++ ) {
				islandNodes.Add( new List<Node>() );
				// Grow chance rises linearly from 0.3 for island 0; with 4 islands it is 0.3,
				// 0.475, 0.65 and 0.825.
				islandGrowChance.Add( 0.3f + (i /(float)numIslands) * 0.7f );
				islandGrowSuccess.Add( true );
			}
			islandIdx = 0;
			break;
		case State.PickIslands:
			// One island takes its turn per tick, in round-robin order.
			float r = SRand.Range( 0, 1f );
			if( r < islandGrowChance[islandIdx] ) {
				//Randomly Select Nodes
				//For each one that is available to be owned by an island, claim it and
				//add it to the island's edge list.
				if( !ClaimNonAdjacentCircle( islandIdx ) ) {
					islandGrowSuccess[islandIdx] = false;
				}
				else {
					// A seeding claim can add two nodes, and only the last one added is charged.
					Node newNode = islandNodes[islandIdx][islandNodes[islandIdx].Count-1];

					int posIdx = newNode.posIdx;
					int extraClearance = 1;
					float r2 = islandRadii[posIdx] + inflateRadiiForRaster + extraClearance;
					// Charges the square around the inflated radius plus one tile: radius 7.14
					// becomes 10.14, costing about 411, so a 5000 budget stops growth after about
					// 12 claims.
					float circleArea = 2*r2*(2*r2);
					remainingMapArea -= circleArea;
				}
			}
			
			islandIdx = (islandIdx+1)%islandNodes.Count;



			int cntDisabled = 0;
			for( int i = 0; i < islandGrowSuccess.Count; i++ ) {
				if( !islandGrowSuccess[i] )
					cntDisabled++;

			}
			// Growth ends when every island has failed a claim or the area budget runs out; lake
			// lists are then created parallel to the island lists.
			if( cntDisabled >= islandGrowSuccess.Count || remainingMapArea < 0 ) {
				lakeNodes = new List<List<Node>>();
				for( int i = 0; i < islandNodes.Count; i++ ) {
					lakeNodes.Add( new List<Node>() );
				}
				state = State.MakeLakes;
			}
			break;
		case State.MakeLakes:


			//Select X# of Boundary Nodes
			//Find all nodes nearby that consistent of land masses of a certain max size.
			//All these nodes become part of the lakes.
			//Rasterize.
			for( int i = 0; i < islandNodes.Count; i++ ) {



				List<Node> boundaryNodes = new List<Node>();
				// Draws 40% of the island's node count at random, with repeats possible: 10 nodes
				// give 4 candidates.
				for( int j = 0; j < (int)(islandNodes[i].Count * 0.4f); j++ ) {
					boundaryNodes.Add( islandNodes[i][SRand.Range(0,islandNodes[i].Count)] );
				}

				//Find all edges that aren't connected.
				//Remove ALL non-connected nodes.
				while( boundaryNodes.Count > 0 ) {
					Node curNode;
					curNode = boundaryNodes[0];
					boundaryNodes.RemoveAt(0);
					int islandID = curNode.islandID;
					curNode.islandID = -1;


					bool rem = false;
					if( islandID != -1 ) {
						//Test Connectivity - Bulding on special case of 1
						for( int j = 0; j < curNode.edges.Count; j++ ) {
							ResetConnectivityTest( i );
							FloodFillConnectivity( curNode.edges[j], islandID );
							for( int k = 0; k < curNode.edges.Count; k++ ) {
								if( curNode.edges[k].connectivityMarked == false ) {
									rem = true;
									break;
								}
							}
							if( rem )
								break;
						}

					}

					//If every edge connected to this node is connected to one another,
					//its safe to remove it without cutting off any edges.
					if( rem ) {
						curNode.islandID = islandID;
					}
					else {
						// The node becomes water and is recorded as a lake node of island i.
						islandNodes[i].Remove( curNode );
						lakeNodes[i].Add( curNode );

						//Add some of the non-connected edges back in the set.
						//This allows lakes to float further away from the island and become bigger or longer.
						int cntEdgesToAdd = SRand.Range(0,6);
						for( int e = 0; e < cntEdgesToAdd; e++ ) {
							Node edge = curNode.edges[SRand.Range(0,curNode.edges.Count)];
							//Don't add outself; closed circle
							//Don't add water tiles
							if(edge.islandID != -1 && !boundaryNodes.Contains( edge ) )
								boundaryNodes.Add( edge );
						}
					}
				}
			}
			state = State.PruneTinyIslands;
			break;
		case State.PruneTinyIslands:
			//Determine if any island over a certain size?
			//Any smaller islands get removed here.
			List<int> islandsToRemove = new List<int>();
			for( int i = 0; i < islandNodes.Count; i++ ) {
				float islandArea = 0;
				for( int j = 0; j < islandNodes[i].Count; j++ ) {
					// pi/2 * r * r equals the base area a from Init, since r*r = 2a/pi: a
					// multiplier-1 circle adds 80.
					islandArea += Mathf.PI * 0.5f * islandRadii[islandNodes[i][j].posIdx] * islandRadii[islandNodes[i][j].posIdx];
				}
				if( islandArea < minIslandArea ) {
					islandsToRemove.Add( i );
				}
			}

			for( int i = 0; i < islandsToRemove.Count; i++ ) {
				for( int j = 0; j < islandNodes.Count; j++ ) {
					// Lists are matched by the islandID of their first node, and empty lists are
					// never matched.
					if( islandNodes[j].Count > 0 && islandNodes[j][0].islandID == islandsToRemove[i] ) {
						islandNodes.RemoveAt( j );
					}
				}
			}

			state = State.Finished;
			break;

		}
	}

	/// <summary>
	/// Clears marks only on the given island's nodes.
	/// </summary>
	void ResetConnectivityTest( int island ) {
		List<Node> nodes = islandNodes[ island ];
		for( int i = 0; i < nodes.Count; i++ ) {
			nodes[i].connectivityMarked = false;
		}
	}

	/// <summary>
	/// Breadth-first fill from n through neighbors that have the given islandID, marking each one
	/// reached; n is marked whatever its own ID.
	/// </summary>
	void FloodFillConnectivity( Node n, int islandID ) {
		List<Node> toMark = new List<Node>( islandNodes[ islandID ].Count );
		toMark.Add( n );
		while( toMark.Count > 0 ) {
			Node cur = toMark[0];
			toMark.RemoveAt(0);
			cur.connectivityMarked = true;
			//Find Unmarked Edges
			for( int i = 0; i < cur.edges.Count; i++ ) {
				if( cur.edges[i].islandID == islandID && cur.edges[i].connectivityMarked == false ) {
					// Keeps a node from being queued twice before it is marked.
					if( !toMark.Contains( cur.edges[i] ) )
						toMark.Add( cur.edges[i] );
				}
			}
		}
	}


	/// <summary>
	/// Makes one node per circle in order, so nodes.data[i].posIdx is i. Circles link when their
	/// distance is under 1.5 times the sum of their radii, so radii 7 and 5 link up to 18 apart;
	/// each pair is tested in both directions, so the links are symmetric.
	/// </summary>
	void BuildGraph() {

		nodes.Clear();
		for( int i = 0; i < islandPos.Length; i++ ) {
			Node n = new Node();
			n.posIdx = i;
			nodes.Add( n );
		}

		//Construct graph
		//Look for circls of only a cetian distance away
		//Circles intersecting is fine.
		for( int i = 0; i < islandPos.Length; i++ ) {
			Node curNode = nodes.data[i];
			for( int j = 0; j < islandPos.Length; j++ ) {
				if( i == j )
					continue;
				Vector3 dVec = islandPos[i] - islandPos[j];
				float dist = Mathf.Sqrt( dVec.x*dVec.x + dVec.z*dVec.z );
				float overlap = dist - (islandRadii[i]*1.5f+islandRadii[j]*1.5f);
				if( overlap < 0 ) {
					curNode.edges.Add( nodes.data[j] );
				}
			}
		}

		for( int i = 0; i < nodes.Count; i++ ) {
			Node n = nodes.data[i];
			for( int j = 0; j < nodes.data[i].edges.Count; j++ ) {
				// Debug lines last 0.1 seconds.
				Debug.DrawLine( islandPos[n.posIdx], islandPos[n.edges[j].posIdx],
					new Color( 255,255,0,60 ), 0.1f );
			}
		}
	}

	/// <summary>
	/// Seeds an empty island, then grows it by one frontier node; returns false when no seed or no
	/// frontier node is found.
	/// </summary>
	bool ClaimNonAdjacentCircle( int islandID ) {

		//Pick Random Node to start if starting from scratch
		if( islandNodes[islandID].Count == 0 ) {

			if( numIslands == 1 ) {
				ArrayExt<Node> nodesNearMid = new ArrayExt<Node>(50);
				Vector3 mid = new Vector3( gridWidth/2, 0, gridHeight/2 );
				// For a 105x105 grid this is 105 * 0.5 / 3 = 17.5, squared to 306.25 to compare
				// with squared distances.
				float maxDist = ((float)(gridWidth+gridHeight)*0.5f) * 0.5f / 3;
				maxDist *= maxDist;
				//Pick some number of nodesS
				for( int i = 0; i < nodes.Count; i++ ) {
					Vector3 pos = islandPos[ nodes.data[i].posIdx ];

					float dist = Mathff.DistSqrdXZ( pos, mid );
					if( dist < maxDist ) {
						nodesNearMid.Add( nodes.data[i] );
					}
				}

				AddNodeToIsland( nodesNearMid.RandomElement(), islandID );
			}
			else {
				//Make sure no edges are adjacent to an another island.
				//Also, dont pick one that is already picked.
				Node curNode = null;
				// Up to nodes.Count random picks; noOtherNodeEdges turns true when any neighbor is
				// claimed or marked adjacent, which rejects the pick.
				int tries = nodes.Count;
				do {
					bool noOtherNodeEdges = false;
					Node pick = nodes.RandomElement();
					for( int j = 0; j < pick.edges.Count; j++ ) {
						if( pick.edges[j].islandID != -1 || pick.edges[j].islandIDAdjacent != -1 ) {
							noOtherNodeEdges = true;
							break;
						}
					}

					//Accept
					if( !noOtherNodeEdges ) {
						curNode = pick;
					}
					tries--;
				} while( curNode == null && tries > 0 );

				if( curNode == null ) {
					return false;
				}

				AddNodeToIsland( curNode, islandID );

			}

		}

		// Frontier candidates are neighbors not yet on this island, not marked adjacent to another
		// island, and whose own neighbors carry no other island's claim or adjacency mark;
		// neighborhoodIsClean turns true to reject one. This keeps a gap of graph nodes between
		// islands.
		ArrayExt<Node> validEdges = new ArrayExt<Node>( 50 );
		//For every position we've marked as the current island
		List<Node> islandNdz = islandNodes[ islandID ];
		for( int i = 0; i < islandNdz.Count; i++ ) {
			Node curNode = islandNdz[i];
			//Look at each graph edge
			for( int j = 0; j < curNode.edges.Count; j++ ) {
				//Prune circles edge pairings that were found in the graph but exist across another's border
				//We will use these pairings when rasterizing lines.
				//Also, make sure its not already claimed by this island when we look at its edges.
				if( curNode.edges[j].islandIDAdjacent != -1 && curNode.edges[j].islandIDAdjacent != islandID )
					continue;
				if( curNode.edges[j].islandID == islandID )
					continue;

				//Prune edges/Nodes that are adjacent to a node/island adjacent to other islands
				//OR already claimed.
				bool neighborhoodIsClean = false;
				Node neighbor = curNode.edges[j];
				for( int k = 0; k < neighbor.edges.Count; k++ ) {
					if( neighbor.edges[k].islandID != islandID  && neighbor.edges[k].islandID != -1
						|| neighbor.edges[k].islandIDAdjacent != islandID && neighbor.edges[k].islandIDAdjacent != -1
					)
					{
						neighborhoodIsClean = true;
						break;
					}
				}
				if( neighborhoodIsClean )
					continue;
				//End prune

				//If we haven't already found this edge through another node for this same island.
				if(!validEdges.Contains( curNode.edges[j] ) )
					validEdges.Add( curNode.edges[j] );
			}
		}
		if( validEdges.Count > 0 ) {
			//Select randomly
			//To achieve different shapes 
			Node newNode = validEdges.RandomElement();

			AddNodeToIsland( newNode, islandID );

			return true;
		}
		//Counldn't claim.
		return false;
	}

	/// <summary>
	/// Claims the node and marks it and all its neighbors adjacent to this island, overwriting any
	/// earlier adjacency marks.
	/// </summary>
	void AddNodeToIsland( Node newNode, int islandID ) {
		//Its unclaimed
		//Let this island own it
		newNode.islandID = islandID;
		newNode.islandIDAdjacent = islandID;
		islandNodes[islandID].Add( newNode );
		//Mark future edges
		for( int i = 0; i < newNode.edges.Count; i++ ) {
			newNode.edges[i].islandIDAdjacent = islandID;
		}
	}

	/// <summary>
	/// Vector2.y holds the z coordinate; an empty array leaves the min at float.MaxValue and the
	/// max at float.MinValue.
	/// </summary>
	void Get2DAABB( Vector2[] points, out float minx, out float maxx, out float minz, out float maxz ) {
		minx = float.MaxValue;
		minz = float.MaxValue;
		maxx = float.MinValue;
		maxz = float.MinValue;
		for( int i = 0; i < points.Length; i++ ) {
			if( points[i].x < minx )
				minx = points[i].x;
			if( points[i].y < minz )
				minz = points[i].y;
			if( points[i].x > maxx )
				maxx = points[i].x;
			if( points[i].y > maxz )
				maxz = points[i].y;
		}
	}

	/// <summary>
	/// Land is not drawn within this many tiles of the grid edge.
	/// </summary>
	public int rasterBorder = 3;
	public float riverStepPunch = 2;
	public float riverPerpJitter = 1;
	public int edgeHoleStep = 5;
	public float waterFreq = 10;

	/// <summary>
	/// Steps from a's center toward b's every riverStepPunch units, jittered sideways, punching a
	/// water circle of random radius at each step. A length of 10 with step 2 punches at 0, 2, 4, 6
	/// and 8, so the end point itself is not punched, and equal centers punch nothing.
	/// </summary>
	void RasterRiver( Node a, Node b, ref bool[] waterTiles, ref int[] landmassIdx ) {
		Vector3 start = islandPos[a.posIdx];
		Vector3 end = islandPos[b.posIdx];

		Vector3 dir = (end-start);
		float mag = dir.magnitude;
		dir.Normalize();
		Vector3 perp = new Vector3( -dir.z, 0, dir.x );

		float stepSz = riverStepPunch;

		float curMag = 0;
		while( curMag < mag) {
			Vector3 pos = start + dir*curMag + perp * SRand.Range( -riverPerpJitter, riverPerpJitter );
			PunchHole( Mathf.RoundToInt( pos.x ), Mathf.RoundToInt( pos.z ), (int)riverRadiusPunch.Rand(), ref waterTiles, ref landmassIdx );
			curMag+=stepSz;
		}
	}

	/// <summary>
	/// Draws the quad linking two circles, half-width r at a and r2 at b, as land tagged with a's
	/// island; tile centers are tested, and the clamped box excludes its upper bound.
	/// </summary>
	void RasterNodes( Node a, Node b, ref bool[] waterTiles, ref int[] landmassIdx ) {
		Vector3 mePos = islandPos[a.posIdx];
		float r = islandRadii[a.posIdx] + inflateRadiiForRaster;

		Vector3 oPos = islandPos[b.posIdx];
		float r2 = islandRadii[b.posIdx] + inflateRadiiForRaster;

		Vector3 dVec = oPos - mePos;
		Vector3 perp = (new Vector3( -dVec.z, 0, dVec.x )).normalized;
		Vector2[] pointsInWorld = {
			(mePos + perp*r).xz2D(), (oPos + perp*r2).xz2D(),
			(oPos - perp*r2).xz2D(), (mePos - perp*r).xz2D()   };

		float minx = 0, maxx = 0, minz = 0, maxz = 0;
		Get2DAABB( pointsInWorld, out minx, out maxx, out minz, out maxz );


		int xPixMin = (int)Mathff.Clamp( minx, rasterBorder, gridWidth-rasterBorder );
		int zPixMin = (int)Mathff.Clamp( minz, rasterBorder, gridHeight-rasterBorder );

		int xPixMax = (int)Mathff.Clamp( maxx, rasterBorder, gridWidth-rasterBorder );
		int zPixMax = (int)Mathff.Clamp( maxz, rasterBorder, gridHeight-rasterBorder );

		//Nested loop for 2D points on boundarz of islands
		for( int i = zPixMin; i < zPixMax; i++ ) {
			for( int j = xPixMin; j < xPixMax; j++ ) {
				Vector2 p = new Vector3( j + 0.5f,
					i + 0.5f );
				if( Mathff.PointInPolygon( pointsInWorld, p ) == true ) {
					int idx = i * gridWidth + j;
					waterTiles[ idx ] = false;
					landmassIdx[ idx ] = a.islandID;
				}
			}
		}
	}

	/// <summary>
	/// A tile turns to water when any of its four corners lies strictly within Radius of (x+0.5,
	/// z+0.5). Radius 1 clears a 3x3 block and radius 0 clears nothing. Bounds are clamped to the
	/// grid, so centers off the grid still bite into edge tiles.
	/// </summary>
	void PunchHole( int x, int z, int Radius, ref bool[] waterTiles, ref int[] landmassIdx ) {
		int left = Mathff.Max( x - Radius , 0 );
		int top = Mathff.Max( z - Radius , 0 );
		int right = Mathff.Min( x + Radius, gridWidth - 1 );
		int bottom = Mathff.Min( z + Radius, gridHeight - 1 );
		int r2 = Radius*Radius;

		//Punch Out i.e. water pearimeter should look like a circle whose center slightly singed.
		float cx = (float)x+0.5f;
		float cz = (float)z+0.5f;

		//Four corners testing approximation of circle being in tile rectangle.
		for( int i = left; i<= right; i++ ) {
			for( int j = top; j <= bottom; j++ ) {
				float d0 = (i-cx)*(i-cx) + (j-cz)*(j-cz);
				float d1 = (i+1-cx)*(i+1-cx) + (j-cz)*(j-cz);
				float d2 = (i-cx)*(i-cx) + (j+1-cz)*(j+1-cz);
				float d3 = (i+1-cx)*(i+1-cx) + (j + 1-cz)*(j + 1-cz);
				if( d0 < r2 || d1 < r2 || d2 < r2 || d3 < r2 ) {
					int idx = j * gridWidth + i;
					waterTiles[idx] = true;
					landmassIdx[idx] = -1;
				}
			}
		}
	}

	/// <summary>
	/// Land tile with exactly two of its four orthogonal neighbors water; neighbors are read
	/// without bounds checks, so callers keep a margin.
	/// </summary>
	bool IsDiagonalShoreTile( int x, int z, bool[] waterTiles ) {
		int eCnt = 0;
		int idx = z*gridWidth+x;
		if( waterTiles[idx] == true )
			return false;

		eCnt += waterTiles[(z+1)*gridWidth+(x+0)] == true? 1 : 0;
		eCnt += waterTiles[(z-1)*gridWidth+(x+0)] == true? 1 : 0;
		eCnt += waterTiles[(z+0)*gridWidth+(x+1)] == true? 1 : 0;
		eCnt += waterTiles[(z+0)*gridWidth+(x-1)] == true? 1 : 0;
		return eCnt == 2;
	}

	/// <summary>
	/// Steps run in order: fill with water, draw island land, punch holes along the edges, break
	/// long straight shores into a copy, fix diagonal shores, swap in the copy, then carve rivers.
	/// </summary>
	void WriteMap( ref bool[] waterTiles, ref int[] landmassIdx ) {
		for( int i = 0; i < waterTiles.Length; i++ ) {
			waterTiles[i] = true;
		}
		for( int i = 0; i < landmassIdx.Length; i++ ) {
			landmassIdx[i] = -1;
		}
		for( int i = 0; i < nodes.Count; i++ ) {
			// Resetting the flags lets WriteMap draw the same graph again.
			nodes.data[i].allEdgesRasterized = false;
		}
		//Rasterize Milk an Islands.
		{
			for( int i = 0; i < islandNodes.Count; i++ ) {
				if(islandNodes[i].Count == 0 ) {
					continue;
				}
				// The island's ID comes from its first node, which can differ from the list index
				// after pruning.
				int islandID = islandNodes[i][0].islandID;

				//Flood fill from first node to raseterize the boundary one last time.
				List<Node> toMark = new List<Node>();
				toMark.Add( islandNodes[i][0] );
				// Breadth-first walk over the island's nodes, drawing a quad for each edge to a
				// same-island node not yet processed; a node can be queued more than once.
				while( toMark.Count > 0 ) {
					Node cur = toMark[0];
					toMark.RemoveAt(0);

					//Rasterize Boundary
					for( int j = 0; j < cur.edges.Count; j++ ) {
						if(cur.edges[j].allEdgesRasterized == false && cur.edges[j].islandID == islandID ) {
							RasterNodes( cur, cur.edges[j], ref waterTiles, ref landmassIdx );
							toMark.Add( cur.edges[j] );
						}
					}
					cur.allEdgesRasterized = true;
				}

				//Punch out holes
				//From boundary closest point, then, fatten hole by some randomness.
				for( int j = 0; j < islandNodes[i].Count; j++ ) {
					Node curNode = islandNodes[i][j];
					if( curNode.islandID != islandID )
						continue;
					float r = islandRadii[curNode.posIdx] + inflateRadiiForRaster;
					float r2 = r*r;
					Vector3 pp = islandPos[ curNode.posIdx ];

					int left = (int)Mathff.Clamp( pp.x - r, rasterBorder, gridWidth-rasterBorder );
					int top = (int)Mathff.Clamp( pp.z - r, rasterBorder, gridHeight-rasterBorder );
					int right = (int)Mathff.Clamp( pp.x + r, rasterBorder, gridWidth-rasterBorder );
					int bottom = (int)Mathff.Clamp( pp.z + r, rasterBorder, gridHeight-rasterBorder );

					for( int x = left; x < right; x++ ) {
						for( int z = top; z < bottom; z++ ) {

							//Circle-point(x,z)
							//d is within radius
							Vector3 pointToCheck = new Vector3( x,0,z );
							float d = Mathff.DistSqrdXZ( pp, pointToCheck );
							if( d < r2 ) {
								waterTiles[z*gridWidth+x] = false;
								landmassIdx[z * gridWidth + x] = islandID;
							}
						}
					}
				}
			}
		}


		//StepLeft
		for( int i = 0; i < gridWidth; i += edgeHoleStep ) {
			float rad = edgeHoleRadius.Rand();
			PunchHole( i, -2, (int)rad, ref waterTiles, ref landmassIdx );
		}

		//StepRight
		for( int i = 0; i < gridWidth; i += edgeHoleStep ) {
			float rad = edgeHoleRadius.Rand();
			PunchHole( i, gridHeight+1, (int)rad, ref waterTiles, ref landmassIdx );
		}

		//StepTop
		for( int i = 0; i < gridHeight; i+= edgeHoleStep ) {
			float rad = edgeHoleRadius.Rand();
			PunchHole( -2, i, (int)rad, ref waterTiles, ref landmassIdx );
		}

		//StepBottom
		for( int i = 0; i < gridHeight; i+= edgeHoleStep ) {
			float rad = edgeHoleRadius.Rand();
			PunchHole( gridWidth+1, i, (int)rad, ref waterTiles, ref landmassIdx );
		}

		//Another pass to connect shore lines.
		//If its a long, single land tile, connect it with little holes
		//Do horizontal/vertical passes...

		bool[] newWaterTiles = new bool[gridWidth * gridHeight];
		waterTiles.CopyTo( newWaterTiles, 0 );

		int lineGap = 6;//Max gap in tile
		// Counts consecutive land tiles with water at z+1 (cntDown) or z-1 (cntUp). At 6 in a row
		// a radius 1 or 2 hole is punched at a random earlier column of the run on the water side,
		// and its reach eats into the land run.
		for( int z = 1; z < gridHeight-1; z++ ) {
			int cntDown = 0, cntUp = 0;
			for( int x = 1; x < gridWidth-1; x++ ) {
				if( waterTiles[z*gridWidth+x] == false ) {
					if( waterTiles[(z+1)*gridWidth+x] == true )
						cntDown++;
					else
						cntDown = 0;
					if( waterTiles[(z-1)*gridWidth+x] == true )
						cntUp++;
					else
						cntUp = 0;
				}
				else {
					cntUp = 0;
					cntDown = 0;
				}

				if( cntDown >= lineGap ) {
					int hx = x - SRand.Range(0,cntDown);
					PunchHole( hx, z + 1, SRand.Range(1,3), ref newWaterTiles, ref landmassIdx );
					cntDown = 0;//Prev tiles already done
				}
				if( cntUp >= lineGap ) {
					int hx = x - SRand.Range(0,cntUp-1);
					PunchHole( hx, z - 1, SRand.Range(1,3), ref newWaterTiles, ref landmassIdx );
					cntUp = 0;//Prev blah blah
				}
			}
		}


		// Same for columns, but a run must exceed lineGap, so 7 tiles.
		for( int x = 1; x < gridWidth-1; x++ ) {
			int cntRight = 0, cntLeft = 0;
			for( int z = 1; z < gridHeight-1; z++ ) {
				if( waterTiles[z*gridWidth+x] == false ) {
					if( waterTiles[(z)*gridWidth+x + 1] == true )
						cntRight++;
					else
						cntRight = 0;
					if( waterTiles[(z)*gridWidth+x - 1] == true )
						cntLeft++;
					else
						cntLeft = 0;
				}
				else {
					cntLeft = cntRight = 0;
				}
				if( cntRight > lineGap ) {
					int hz = z - SRand.Range(0,cntRight-1);
					PunchHole( x+1, hz, SRand.Range(1,3), ref newWaterTiles, ref landmassIdx );
					cntRight = 0;
				}
				if( cntLeft > lineGap ) {
					int hz = z - SRand.Range(0,cntLeft-1);
					PunchHole( x-1, hz, SRand.Range(1,3), ref newWaterTiles, ref landmassIdx );
					cntLeft = 0;
				}
			}
		}

		//Shorelines need to have some clearance to each other.
		//Diagonal shorelines get bombed
		{
			// For a diagonal shore tile, checks the five tiles from offset (-2,-2) to (+2,+2),
			// itself included; when all five are diagonal shore tiles, the tile and its four
			// orthogonal neighbors become land.
			int clearance = 5;
			for( int i = clearance; i < gridHeight - clearance; i++ ) {
				for( int j = clearance; j < gridWidth - clearance; j++ ) {
					//Find shorelines diagnol to each other
					if( IsDiagonalShoreTile( j, i, newWaterTiles ) ) {
						int cnt = 0;
						for( int k = 0; k < clearance; k++ ) {
							int off = k - 2;
							cnt += IsDiagonalShoreTile( j + off, i + off, newWaterTiles )? 1 : 0;
						}
						if( cnt >= 5 ) {
							newWaterTiles[i*gridWidth+j] = false;
							newWaterTiles[(i+1)*gridWidth+(j+0)] = false;
							newWaterTiles[(i-1)*gridWidth+(j+0)] = false;
							newWaterTiles[(i+0)*gridWidth+(j+1)] = false;
							newWaterTiles[(i+0)*gridWidth+(j-1)] = false;
						}
					}
				}
			}
		}

		// Through the ref, the caller's array is replaced by the copy.
		waterTiles = newWaterTiles;

		//Lakes and rivers
		{
			// Counts river steps into each island. Each lake node walks toward the most aligned
			// unvisited neighbor with more than 4 edges along one fixed random direction, water
			// neighbors winning with alignment 1. A walk stops on reaching water, on finding no
			// candidate, or once the island's count reaches its node count / 4 clamped to 0..5, so
			// 12 nodes allow 3.
			int[] islandLakes = new int[ islandNodes.Count ];
			for( int i = 0; i < lakeNodes.Count; i++ ) {
				List<Node> a = lakeNodes[i];
				for( int j = 0; j < a.Count; j++ ) {
					Vector3 dir = new Vector3( SRand.Range( -1f,1f ), 0, SRand.Range( -1f,1f ) );
					dir.Normalize();
					Node curOrgin = a[j];
					curOrgin.visitedForRiver = true;
					//Random waypoints(each element is always cur ending node of prev)
					//Will stop when we've reached target depth.
					while(true) {
						int depth;
						// Lake nodes have islandID -1, so the first step skips the depth check.
						if( curOrgin.islandID >= 0 && curOrgin.islandID < islandNodes.Count ) {
							depth = Mathff.Clamp( islandNodes[curOrgin.islandID].Count/4, 0, 5 ) ;
							if( islandLakes[curOrgin.islandID] >= depth )
								break;
						}

						Node nextNode = null;
						float maxAlign = float.MinValue;
						Vector3 p = islandPos[ curOrgin.posIdx ];
						for( int k = 0; k < curOrgin.edges.Count; k++ ) {
							Node e = curOrgin.edges[k];
							//Avoid closed loops
							if( e.visitedForRiver == true )
								continue;
							if( e.edges.Count <= 4 )
								continue;

							Vector3 dVec = (islandPos[ e.posIdx ] - islandPos[ curOrgin.posIdx ]);
							dVec.Normalize();
							float align = Vector3.Dot( dVec,dir );

							//Choose edge representing water that isn't visited yet.
							if( e.islandID == -1 ) {

								align = 1;
							}

							if( align > maxAlign ) {
								maxAlign = align;
								nextNode = e;
							}
						}
						if( nextNode != null ) {
							RasterRiver( curOrgin, nextNode, ref waterTiles, ref landmassIdx );
							if( nextNode.islandID == -1 )
								break;
							else if( nextNode.islandID >= 0 && nextNode.islandID < islandLakes.Length ) {
								islandLakes[nextNode.islandID]++;
							}
							curOrgin = nextNode;
							curOrgin.visitedForRiver = true;
						}
						else {
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Debug view: red outlines of every circle and the grid, then circles at 0.9 radius colored by
	/// island IDs 0 to 6, clear for water and white for other IDs; node i is drawn at islandPos[i].
	/// </summary>
	void DrawCircles() {
		for( int i = 0; i < islandPos.Length; i++ ) {
			DebugEx.DrawCircleXZ( islandPos[i], islandRadii[i], Color.red );
		}
		DebugEx.DrawBox( new Vector3(0, 0, 0), new Vector3(gridWidth,0,gridHeight), Color.red );

		for( int i = 0; i < nodes.Count; i++ ) {
			Node n = nodes.data[i];
			Color c = Color.white;
			if( n.islandID == -1 ) {
				c = Color.clear;
			}
			if( n.islandID == 0 ) {
				c = Color.blue;
			}
			if( n.islandID == 1 ) {
				c = Color.green;
			}
			if( n.islandID == 2 ) {
				c = Color.cyan;
			}
			if( n.islandID == 3 ) {
				c = Color.magenta;
			}
			if( n.islandID == 4 ) {
				c = Color.black;
			}
			if( n.islandID == 5 ) {
				c = Color.gray;
			}
			if( n.islandID == 6 ) {
				c = new Color( 255,255,125 );
			}
			DebugEx.DrawCircleXZ( islandPos[i], islandRadii[i]*0.9f, c );
		}
	}

}
